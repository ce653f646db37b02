/*
 * Deactivates objects tagged "TankTurretBullet" or "SemiAutoBullet" that reach this trigger and
 * ignores every other collider.
 */
using UnityEngine;

public class BulletBoundary : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "TankTurretBullet" || other.gameObject.tag == "SemiAutoBullet")
        {
            other.gameObject.SetActive(false);
        }
    }
}
