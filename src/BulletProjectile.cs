/*
 * Moves the object along its local x axis at speed units per second.
 */
using UnityEngine;

public class BulletProjectile : MonoBehaviour
{
    public float speed;

    void FixedUpdate()
    {
        transform.Translate(speed * Time.deltaTime, 0, 0);
    }
}
