/*
 * Raises the shared "character_meet_targer" event when a Character-tagged object touches this
 * object, whether through a trigger or a solid contact.
 */
using UnityEngine;

public class TargetCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    	
	}

    void OnTriggerEnter2D(Collider2D other) {
        if ("Character".Equals(other.gameObject.tag))
        {
            EasyMessageSystem.EventManager.instance.notify("character_meet_targer", null);
        }
    }

    void OnCollisionEnter2D(Collision2D other) {
        if ("Character".Equals(other.gameObject.tag))
        {
            EasyMessageSystem.EventManager.instance.notify("character_meet_targer", null);
        }
    }
}
