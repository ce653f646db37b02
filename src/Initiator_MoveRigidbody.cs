/*
 * Drives a Rigidbody2D at a set velocity. The move and stop calls only store speeds, and
 * FixedUpdate writes them to the body on every physics step.
 */
using UnityEngine;

public class Initiator_MoveRigidbody : MonoBehaviour
{
    Rigidbody2D rb2d;
    float moveSpeedH;
    float moveSpeedV;

    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
        moveSpeedH = 0;
        moveSpeedV = 0;
    }
    //MOVE RIGIDBODY
    public void MoveRigidBody(float speedHorizontal, float speedVertical)
    {
        moveSpeedH = speedHorizontal;
        moveSpeedV = speedVertical;
    }

    //STOP RIGIDBODY
    public void StopRigidBody()
    {
        moveSpeedH = 0;
        moveSpeedV = 0;
    }

    void FixedUpdate()
    {
        // The velocity is rewritten every step. After StopRigidBody the body is held at zero
        // velocity rather than coasting.
        rb2d.velocity = new Vector2(moveSpeedH, moveSpeedV);
    }
}
