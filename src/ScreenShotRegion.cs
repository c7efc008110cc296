using UnityEngine;

/// <summary>
/// Responds to characters entering its trigger, but takes no action on them.
/// </summary>
public class ScreenShotRegion : MonoBehaviour
{
    // Use this for initialization

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {

        if ("Character".Equals(other.gameObject.tag))
        {
        }
    }


}
