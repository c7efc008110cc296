using UnityEngine;

/// <summary>
/// Plays the chest's animations on its Animator: closed, or opening with emoji index.
/// </summary>
public class TreasureEffect : MonoBehaviour
{
    public void playDefaultAni()
    {
        GetComponent<Animator>().Play("Ai_Treasure_Close");
    }

    public void playOpenAni(int index = 0)
    {
        GetComponent<Animator>().Play("Ai_Treasure_Open" + index);
    }
}
