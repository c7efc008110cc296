using UnityEngine;

public class ConveyorBeltCircle : MonoBehaviour
{
    [HideInInspector]
    public float speed = 100;
    [HideInInspector]
    public bool inverted = false;

    private Rigidbody2D rigidbody;

    private void Awake()
    {
        rigidbody = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        // 按照线性速度计算旋转角速度，这里角速度采用角度制
        float circumference = GetComponent<CircleCollider2D>().radius * 2 * Mathf.PI;
        // Turns surface speed into spin in degrees: speed 2 on radius 0.5 gives -2/π·2π·57.3 ≈
        // -229.2°/s.
        rigidbody.angularVelocity = -speed / circumference * 2 * Mathf.PI * Mathf.Rad2Deg;
    }
}
