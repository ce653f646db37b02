/*
 * Fires pooled bullets from this object's x position at random heights while mineHasExploded is
 * true. Firing starts at scene start or when MineHasExploded is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SemiAutoInstantiator : MonoBehaviour
{
    Vector3 v3;

    public bool startAtSceneStart, mineHasExploded;

    void Start()
    {
        if (startAtSceneStart)
        {
            mineHasExploded = true;
            StartCoroutine("Fire");
        }
    }

    public void MineHasExploded()
    {
        mineHasExploded = true;

        StartCoroutine("Fire");
    }

    IEnumerator Fire()
    {
        while (mineHasExploded)
        {
            GameObject bullet = ObjectPooler.oPooler.GetPooledBullet();

            if (bullet != null)
            {
                // Height is picked between -1.5 and 3.0, and the bullet takes its rotation from
                // this spawner.
                v3 = new Vector3(transform.position.x, Random.Range(-1.5f, 3.0f), 0.0f);
                bullet.transform.position = v3;
                bullet.transform.rotation = transform.rotation;
                bullet.SetActive(true);
            }


            // When the pool returns null, that shot is skipped; the next try comes 0.5 to 2 s
            // later.
            yield return new WaitForSeconds(Random.Range(0.5f, 2f));
        }
    }
}
