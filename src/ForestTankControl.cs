/*
 * Sets the tank's Rigidbody2D velocity to -forestTankSpeed on x every physics step, and
 * deactivates this object when it enters a trigger tagged BulletBoundary; the Position methods
 * place it at fixed points.
 */
using UnityEngine;

public class ForestTankControl : MonoBehaviour
{
    

    public GameObject forestTank;
    Rigidbody2D rb2dTank;

    public float forestTankSpeed;
    

    private void Awake()
    {
        rb2dTank = forestTank.GetComponent<Rigidbody2D>();
        // Awake overwrites any inspector value with 0.065.
        forestTankSpeed = 0.065f;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "BulletBoundary")
        {
            this.gameObject.SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        rb2dTank.velocity = new Vector2(-forestTankSpeed, 0.0f);
    }

    public void PositionOne()
    {
        transform.position = new Vector3(0.313f, -0.843f, 0.0f);
    }

    public void PositionTwo()
    {
        transform.position = new Vector3(-5.511f, -3.645f, 0.0f);
    }
}
