/*
 * Turns timeline events into animation changes through SmartUtilities: walking starts half a
 * second after TimeToMove, a mine explosion sets the half-stand shooting bool, and the helper
 * plays the looping shooting state directly.
 */
using System.Collections;
using UnityEngine;

public class TheDelanaControl : MonoBehaviour
{
    SmartUtilities smartS;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void TimeToMove()
    {
        StartCoroutine("StartWalking");
    }

    IEnumerator StartWalking()
    {
        // This 0.5 s delay is scaled time.
        yield return new WaitForSeconds(0.5f);
        smartS.MasterPlayAnimationBool("walk", true);
    }
    
    public void MineHasExploded()
    {
        smartS.MasterPlayAnimationBool("shootingHalfStand", true);
    }

    public void MineHasExplodedHelper()
    {
        smartS.MasterPlayAnimationState("BFD_Shooting_HalfStandLoop_D&G", 0, 1f);
    }
}
