/*
 * Pushes the body each physics step with an impulse of gravity. Whenever the body comes to rest,
 * it takes the next vector from changeDirection, cycling back to the first.
 */
using System.Collections.Generic;
using UnityEngine;

public class 移动方块 : MonoBehaviour
{
    public Vector2 gravity;// The movement direction.
    public List<Vector2> changeDirection;
    int i;
    // It has been rewrite.
    Rigidbody2D rigidbody2D;

    void Start()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
    }


    void FixedUpdate()
    {
        // Velocity starts at zero, so the first step already takes changeDirection[0].
        if (rigidbody2D.velocity == Vector2.zero && changeDirection.Count > 0)
        {
            gravity = changeDirection[i];
            i++;
            if (i == changeDirection.Count)
            {
                i = 0;
            }
        }
        // If both components are zero, the y branch runs last and only Y stays frozen.
        if (gravity.x == 0)
        {
            rigidbody2D.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;
        }
        if (gravity.y == 0)
        {
            rigidbody2D.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
        }
        if (gravity.x != 0 && gravity.y != 0)
        {
            rigidbody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
        rigidbody2D.AddForce(gravity, ForceMode2D.Impulse);
    }
}
