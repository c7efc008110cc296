using UnityEngine;

/// <summary>
/// Failure panel; show only activates it.
/// </summary>
public class FailDialog : MonoBehaviour {

    public GameObject highLight;
    public GameObject adsButton;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
    }

    public void show() {
        this.gameObject.SetActive(true);
    }
}
