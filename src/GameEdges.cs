/*
 * Raises character_meet_edges whenever a collider tagged Character enters this object's 2D
 * trigger.
 */
using UnityEngine;
using EasyMessageSystem;

public class GameEdges : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        string temp = other.tag;
        if (!string.IsNullOrEmpty(temp) && temp.Equals("Character"))
        {
            EasyMessageSystem.EventManager.instance.notify("character_meet_edges", null);
        }
    }
}
