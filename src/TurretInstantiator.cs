/*
 * Fires pooled bullets from Start onward. Each shot places a free pooled bullet at this turret's x
 * and y with z 0, copies the turret's rotation, activates it, then waits 2 to 4 s.
 */
using System.Collections;
using UnityEngine;

public class TurretInstantiator : MonoBehaviour
{
    GameObject bullet;
    Vector3 v3;
    public bool fire;

    void Start()
    {
        fire = true;
        StartCoroutine("Fire");
    }

    IEnumerator Fire()
    {
        // fire is checked only between shots, so setting it false ends the loop after the current
        // wait.
        while (fire)
        {
            GameObject tBullet = ObjectPooler.oPooler.GetPooledTBullet();
            // If the pool has no free bullet, that shot is skipped but the wait still happens.
            if (tBullet != null)
            {
                v3 = new Vector3(transform.position.x, transform.position.y, 0f);
                tBullet.transform.position = v3;
                tBullet.transform.rotation = transform.rotation;
                tBullet.SetActive(true);
            }
            yield return new WaitForSeconds(Random.Range(2f, 4f));
        }
    }
}
