/*
 * Drives one flat belt piece. Each physics step it moves its body along its local right axis,
 * reversed when inverted. It also slows a Character-tagged body that touches it while moving
 * against that direction.
 */
using UnityEngine;

public class ConveyorBeltSquare : MonoBehaviour
{
    [HideInInspector]
    public float speed = 2;
    [HideInInspector]
    public bool inverted = false;
    [HideInInspector]
    public float decay = 0.9f;

    private new Rigidbody2D rigidbody;

    private void Awake()
    {
        rigidbody = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        Vector2 placeDirection = transform.right;
        if(inverted)
        {
            placeDirection = -placeDirection;
        }

        Vector2 v2_deltaPos = placeDirection * speed * Time.deltaTime;
        Vector2 newPosition = rigidbody.position;
        // The body is set back by one step, and MovePosition then carries it forward by the same
        // step. It ends where it started, but the physics step sees it moving, which drags
        // touching bodies along.
        newPosition -= v2_deltaPos;
        rigidbody.position = newPosition;
        rigidbody.MovePosition(newPosition + v2_deltaPos);
    }

    private void OnCollisionStay2D(Collision2D other)
    {
        if ("Character".Equals(other.gameObject.tag))
        {
            Rigidbody2D otherRigidbody = other.gameObject.GetComponent<Rigidbody2D>();
            // 已知小球速度和传送带速度求小球速度分量
            
            Vector2 placeDirection = transform.right;
            if (inverted)
            {
                placeDirection = -placeDirection;
            }

            // A negative dot product means the ball moves against the belt. Its full velocity is
            // then scaled by decay on every contact step, so (-3, 0) with decay 0.9 becomes (-2.7,
            // 0).
            if (Vector2.Dot(otherRigidbody.velocity, placeDirection) < 0)
            {
                Vector2 velocity = otherRigidbody.velocity;

                otherRigidbody.velocity = velocity * decay;
            }
        }
    }
}
