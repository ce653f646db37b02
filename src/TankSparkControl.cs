/*
 * Shows a pooled spark for half a second whenever any collider enters this trigger, and removes
 * bullets tagged "SemiAutoBullet".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankSparkControl : MonoBehaviour
{
    Vector3 v3;
    
    WaitForSeconds waitTime = new WaitForSeconds(0.5f);

    IEnumerator OnTriggerEnter2D(Collider2D other)
    {
        GameObject pSpark = ObjectPooler.oPooler.GetPooledSpark();

        if (pSpark != null)
        {
            v3 = new Vector3(Random.Range(other.transform.position.x, other.transform.position.x + 2.5f), other.transform.position.y, 0.0f);
            pSpark.transform.position = v3;
            pSpark.transform.rotation = transform.rotation;
            pSpark.SetActive(true);
            yield return waitTime;
            pSpark.SetActive(false);
        }

        // This check runs after the 0.5 s spark wait, or at once if no spark was available, so the
        // bullet stays active during that wait.
        if (other.gameObject.tag == "SemiAutoBullet")
        {
            other.gameObject.SetActive(false);
        }
    }
}
