using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A click opens the chapter page.
/// </summary>
public class NCAImgHandler : MonoBehaviour , IPointerClickHandler {

    public void OnPointerClick(PointerEventData eventData)
    {
        UICanvasManager.Instance.ShowChapterPage();
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
