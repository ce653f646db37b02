/*
 * Plays a timed hit sequence when an enemy mortar enters this object's trigger, then disables this
 * component.
 */
using System.Collections;
using UnityEngine;

public class LastTankControl : MonoBehaviour
{
    SmartUtilities smartS;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "EnemyMortar")
        {
            // The mortar is hidden first, so the same object cannot trigger a second sequence.
            other.gameObject.SetActive(false);
            StartCoroutine("MortarHit");
        }
    }

    /// <summary>
    /// Runs for 0.3 + 0.2 + 0.5 + 1 = 2 s of scaled time before setting enabled to false. The order
    /// is fixed: callback 1, then the particle bursts, then the swap of objects 0 and 1, then
    /// callback 0.
    /// </summary>
    IEnumerator MortarHit()
    {
        smartS.MasterDeactivateObject(2);
        smartS.MasterEventCallBack(1);
        smartS.MasterCameraShakeFlashBoth();
        smartS.MasterInitiateParticles(0);
        yield return new WaitForSeconds(0.3f);
        smartS.MasterInitiateParticles(1);
        smartS.MasterInitiateParticles(2);
        smartS.MasterInitiateParticles(3);
        smartS.MasterInitiateParticles(4);
        smartS.MasterInitiateParticles(5);
        yield return new WaitForSeconds(0.2f);
        smartS.MasterDeactivateObject(0);
        smartS.MasterActivateObject(1);
        smartS.MasterStopParticles(0);
        smartS.MasterStopParticles(1);
        smartS.MasterStopParticles(2);
        yield return new WaitForSeconds(0.5f);
        smartS.MasterEventCallBack(0);
        yield return new WaitForSeconds(1f);
        enabled = false;
    }
}
