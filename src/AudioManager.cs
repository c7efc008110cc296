using UnityEngine;

/// <summary>
/// Plays the named sound effects and the background music when the saved settings allow them.
/// </summary>
public class AudioManager : StartScene.Singleton<AudioManager>
{
    public AudioSource audioEffect;
    public AudioSource audioBG;

    void Start()
    {
        if (GameDataManager.instance.getGameMusic())
        {
            audioBG.Play();
        }
    }

    public void PlayAudioEffect(string name, float volume = 1f)
    {
        if (!GameDataManager.instance.getGameSound())
        {
            return;
        }

        audioEffect.PlayOneShot(Resources.Load<AudioClip>("line_physics/Audio/" + name), volume);
    }
}
