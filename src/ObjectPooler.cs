/*
 * Pre-builds three pools of inactive instances (bullets, sparks and tBullets) in Start and hands
 * out the first inactive one on request. A Get method returns null once every instance in its pool
 * is active, because pools never grow. Callers reach the pooler through the static oPooler, which
 * each Awake points to the latest instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour {
    public static ObjectPooler oPooler;

    public List<GameObject> pooledBullets;
    public GameObject bulletToPool;
    public int bulletsToPool;

    public List<GameObject> pooledSparks;
    public GameObject sparkToPool;
    public int sparksToPool;

    public List<GameObject> pooledTBullets;
    public GameObject tBulletToPool;
    public int tBulletsToPool;

    void Awake()
    {
        oPooler = this;
    }

    //CREATE A POOL OF OBJECTS
    void Start()
    {
        // The lists are replaced here, so anything filled in through the inspector is discarded. A
        // count of 0 leaves that pool empty, and its Get method always returns null.
        pooledBullets = new List<GameObject>();
        pooledSparks = new List<GameObject>();
        pooledTBullets = new List<GameObject>();
        for (int i = 0; i < bulletsToPool; i++)
        {
            GameObject pr = Instantiate(bulletToPool);
            // Left inactive so the Get methods treat it as free. A caller activates it to take it,
            // and deactivating it hands it back.
            pr.SetActive(false);
            pooledBullets.Add(pr);
        }
        for (int i = 0; i < sparksToPool; i++)
        {
            GameObject pr = Instantiate(sparkToPool);
            pr.SetActive(false);
            pooledSparks.Add(pr);
        }
        for (int i = 0; i < tBulletsToPool; i++)
        {
            GameObject pr = Instantiate(tBulletToPool);
            pr.SetActive(false);
            pooledTBullets.Add(pr);
        }
    }

    //INSTANTIATE BULLET
    public GameObject GetPooledBullet()
    {
        for (int i = 0; i < pooledBullets.Count; i++)
        {
            // Nothing is reserved on handout. If the caller does not activate the returned object,
            // the next call returns the same one.
            if (!pooledBullets[i].activeInHierarchy)
            {
                return pooledBullets[i];
            }
        }
        return null;
    }

    //INSTANTIATE SPARK
    public GameObject GetPooledSpark()
    {
        for (int i = 0; i < pooledSparks.Count; i++)
        {
            if (!pooledSparks[i].activeInHierarchy)
            {
                return pooledSparks[i];
            }
        }
        return null;
    }

    //INSTANTIATE TBULLET
    public GameObject GetPooledTBullet()
    {
        for (int i = 0; i < pooledTBullets.Count; i++)
        {
            if (!pooledTBullets[i].activeInHierarchy)
            {
                return pooledTBullets[i];
            }
        }
        return null;
    }
}
