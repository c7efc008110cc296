using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Forwards clicks to a CryEmojiBase parent.
/// </summary>
public class EmojiClickHandler : MonoBehaviour , IPointerClickHandler {

    public void OnPointerClick(PointerEventData eventData)
    {
        // RequireReceiver logs an error if no parent handles the message.
        SendMessageUpwards("NoticePanelController", SendMessageOptions.RequireReceiver);
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
