/*
 * Runs the enemy soldier's exit. StartEnemySoldier calls MasterMoveTranslate(-2, 0) and sets the
 * "run" bool. Seven seconds later it re-enables the Cam_FollowTank script, fires event 0 and saves
 * the BFDEnemyGone checkpoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySoldierControl : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;

    Cam_FollowTank camTankS;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();

        camTankS = GameObject.FindWithTag("CameraManager").GetComponent<Cam_FollowTank>();
    }

    public void StartEnemySoldier()
    {
        smartS.MasterMoveTranslate(-2.0f, 0.0f);
        smartS.MasterPlayAnimationBool("run", true);

        StartCoroutine("EnableTankCam");
    }

    IEnumerator EnableTankCam()
    {
        yield return new WaitForSeconds(7.0f);
        camTankS.enabled = true;

        smartS.MasterEventCallBack(0);

        saveS.SaveCheckPoint(CheckPoints.BFDEnemyGone);
    }

    /// <summary>
    /// Deactivating the object also stops EnableTankCam if its seven seconds have not passed, and
    /// then the camera, event and checkpoint steps never run.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "BulletBoundary")
        {
            gameObject.SetActive(false);
        }
    }

    //BELOW ARE HELPER METHODS

    public void MineHasExploded()
    {
        gameObject.SetActive(false);
    }

    public void EnemySoldierIsGone()
    {
        camTankS.enabled = true;
        gameObject.SetActive(false);
    }
}
