using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the chest Animator. Update does nothing yet.
/// </summary>
public class ChestAnimationController : MonoBehaviour {

    Animator animator;

    float timer;
    const string IdleName = "Ai_Treasure_Close";
    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
        timer = 0;
    }
	
	// Update is called once per frame
	void Update () {
	}
}
