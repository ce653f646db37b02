/*
 * Moves an enemy soldier through two touch interactions separated by initialMoveDone. The first
 * touch saves a checkpoint, starts dialogue 5 and walks the soldier; it stops after 4.5 s,
 * activates object 2, and a second later sets initialMoveDone and saves again.
 * SoldierMoveToLeftEdge later walks it for 9 s and re-enables its collider. The next touch then
 * runs the light-signal sequence, walks it off and hides it. The remaining public methods set
 * position, collider and flag directly for a loaded checkpoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForestSoldierControl : MonoBehaviour
{

    SmartUtilities smartS;
    SmartSave saveS;
    SystemSoundControl systemSoundS;

    public bool initialMoveDone;

    /// <summary>
    /// clicked and secondClicked each let one branch of TouchEnemySoldier run at most once.
    /// </summary>
    private bool clicked;
    bool secondClicked;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
        systemSoundS = GameObject.FindWithTag("AudioPlayer").GetComponent<SystemSoundControl>();
    }

    public void TouchEnemySoldier()
    {
        // The signal branch is checked before the activation branch, and initialMoveDone only
        // turns true 5.5 s after activation starts, so one call runs at most one branch.
        if(initialMoveDone && !clicked)
        {
            systemSoundS.PlayItemUseSound();
            ActivateLightSignal();
            clicked = true;
        }

        if(!initialMoveDone && !secondClicked)
        {
            systemSoundS.PlayItemUseSound();
            saveS.SaveCheckPoint(CheckPoints.LMKEnemyClicked);
            
            ActivateSoldier();
            MoveSoldier();
            secondClicked = true;
        }
    }

    public void ActivateSoldier()
    {
        // With the collider off, touches are ignored during the walk until SoldierMoveToLeft
        // switches it back on.
        GetComponent<Collider2D>().enabled = false;
        smartS.MasterInitiateDialogue(5);
        StartCoroutine("SoldierActivation");

    }

    private IEnumerator SoldierActivation()
    {
        yield return new WaitForSeconds(4.5f);

        smartS.MasterActivateObject(2);
        StopSoldier();

        yield return new WaitForSeconds(1.0f);

        initialMoveDone = true;
        smartS.MasterEventCallBack(0);
        saveS.SaveCheckPoint(CheckPoints.LMKEnemyAppeared);
    }

    public void SoldierMoveToLeftEdge()
    {
        StartCoroutine("SoldierMoveToLeft");
    }

    private IEnumerator SoldierMoveToLeft()
    {
        MoveSoldier();

        yield return new WaitForSeconds(9.0f);

        StopSoldier();
        GetComponent<Collider2D>().enabled = true;
        saveS.SaveCheckPoint(CheckPoints.LMKEnemyInPosition);
    }

    public void ActivateLightSignal()
    {
        saveS.SaveCheckPoint(CheckPoints.LMKSoldierSignaled);
        GetComponent<Collider2D>().enabled = false;
        StartCoroutine("LightSignals");
    }

    private IEnumerator LightSignals()
    {
        smartS.MasterEventCallBack(1);

        yield return new WaitForSeconds(1.0f);

        smartS.MasterInitiateDialogue(6);

        yield return new WaitForSeconds(7.0f);

        smartS.MasterEventCallBack(2);

        // Callback 2 fires 7 s after dialogue 6 starts, possibly while it is still open; the
        // soldier walks off only after the GameManager reports the dialogue closed.
        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }

        MoveSoldier();

        smartS.MasterActivateObject(1);
        saveS.SaveCheckPoint(CheckPoints.LMKKnifeCanBePickup);

        yield return new WaitForSeconds(5.0f);

        this.gameObject.SetActive(false);
    }

    public void EnemySoldierHasAppeared()
    {
        initialMoveDone = true;
        this.GetComponent<Collider2D>().enabled = false;
        this.gameObject.transform.position = new Vector3(4.7f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
    }

    public void FlashBackHasHappened()
    {
        initialMoveDone = true;
        this.GetComponent<Collider2D>().enabled = false;
        this.gameObject.transform.position = new Vector3(4.7f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
        SoldierMoveToLeftEdge();
    }

    public void EnemySoldierAtSignalPosition()
    {
        initialMoveDone = true;
        // With x at -12, the collider on and initialMoveDone true, the next touch goes to the
        // signal branch of TouchEnemySoldier.
        this.gameObject.transform.position = new Vector3(-12.0f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
        gameObject.GetComponent<Collider2D>().enabled = true;
    }

    public void KnifeCanBePickedup()
    {
        this.gameObject.SetActive(false);
    }

    public void MoveSoldier()
    {
        smartS.MasterPlayAnimationBool("walkCarry", true);
        // The walk animation starts half a second before the translate does.
        Invoke("Move", 0.5f);
    }

    private void Move()
    {
        smartS.MasterMoveTranslate(-2.0f, 0.0f);
    }

    public void StopSoldier()
    {
        smartS.MasterStopTranslate();
        smartS.MasterPlayAnimationBool("walkCarry", false);
    }
}
