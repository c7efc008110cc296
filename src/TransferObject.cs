/*
 * Self-clearing flag: once IsTransfering is set, Update counts scaled time and clears the flag
 * after 2 seconds.
 */
using UnityEngine;


public class TransferObject : MonoBehaviour {

    public bool IsTransfering = false;
    private float timer = 0.0f;

    // Update is called once per frame
    void Update() {
        if (IsTransfering == false)
        {
            // Held at zero while idle, so each new transfer gets a full 2 seconds.
            timer = 0.0f;
        }
        else
        {
            timer += Time.deltaTime;
            if(timer >= 2.0f)
            {
                IsTransfering = false;
                timer = 0.0f;
            }
        }
    }
}
