using UnityEngine;

/// <summary>
/// Shifts the chest down and the bar up by offsetY on iPhone X layouts.
/// </summary>
public class TrophyChestAdjuster : MonoBehaviour {

    public GameObject bar;
    public float offsetY = 133.0f;
    // Use this for initialization
    void Start () {
  

        if (GlobalConfig.IS_IPHONEX)
        {
            transform.position += Vector3.down * offsetY;
            bar.transform.position += Vector3.up * offsetY;
            // Scale compounds, so it must run only once, in Start.
            bar.transform.localScale *= 1.2f;
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
