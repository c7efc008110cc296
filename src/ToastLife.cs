using UnityEngine;

public class ToastLife : MonoBehaviour {
    private float timer;
    private void OnEnable()
    {
        timer = 0;
    }
    // Update is called once per frame
    void Update () {
        timer += Time.deltaTime;
        // Deactivates after 1.5 seconds; OnEnable restarts the count on every show.
        if(timer>=1.5)
        gameObject.SetActive(false);
	}
}
