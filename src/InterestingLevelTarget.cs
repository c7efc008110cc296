/*
 * An empty MonoBehaviour that declares no fields, methods or Unity callbacks.
 */
using UnityEngine;

public class InterestingLevelTarget : MonoBehaviour
{
}
