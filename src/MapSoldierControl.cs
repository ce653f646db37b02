/*
 * Drives the soldier's part in the minefield. Walking into the "EvilBoundary" trigger saves
 * BFDMineExploded and plays the blast sequence, which collapses the soldier and opens the first
 * dialogue. Once the BFDJikyle01Done checkpoint exists, SendJikyleToRescue can be clicked one
 * time. The helper methods put the soldier straight into the collapsed state, start particle index
 * 2 and turn object 1 off; MineHasExploded also reopens the dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapSoldierControl : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;
    SystemSoundControl systemSoundS;

    public bool clicked;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();

        systemSoundS = GameObject.FindWithTag("AudioPlayer").GetComponent<SystemSoundControl>();
    }

    public void TimeToMove()
    {
        smartS.MasterPlayAnimationBool("walk", true);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("EvilBoundary"))
        {
            // Hiding the boundary means its trigger can't fire again, so the mine sequence runs
            // only once.
            other.gameObject.SetActive(false);
            smartS.MasterEventCallBack(0);
            saveS.SaveCheckPoint(CheckPoints.BFDMineExploded);
            StartCoroutine("MineExplosion");
        }
    }

    /// <summary>
    /// Timeline: shake and particles at 0 s, slow motion at 0.1 s, collapse and end of slow motion
    /// at 0.2 s, then particles 0 and 1 stop and object 0 is shown at 0.7 s, after which the
    /// dialogue starts.
    /// </summary>
    IEnumerator MineExplosion()
    {
        smartS.MasterCameraShakeFlashBoth();
        smartS.MasterEventCallBack(1);
        smartS.MasterinitiateAllParticles();
        yield return new WaitForSeconds(0.1f);

        smartS.MasterStartSlowMotion();
        smartS.MasterinitiateAllParticles();
        yield return new WaitForSeconds(0.1f);
        smartS.MasterPlayAnimationBool("collapseBack", true);
        smartS.MasterEndSlowMotion();
        yield return new WaitForSeconds(0.5f);
        smartS.MasterStopParticles(0);
        smartS.MasterStopParticles(1);
        smartS.MasterActivateObject(0);

        FirstDialogueSegment();
    }

    public void FirstDialogueSegment()
    {
        StartCoroutine("FirstDialoguePart");
    }

    IEnumerator FirstDialoguePart()
    {
        // WaitForSeconds(0) still yields, so the dialogue starts no earlier than the next frame.
        yield return new WaitForSeconds(0f);

        smartS.MasterInitiateDialogue(0);

        // Checks once per frame. This loop depends on dialogueActive already being true when
        // MasterInitiateDialogue returns; otherwise it ends at once.
        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }

        smartS.MasterActivateObject(2);

        yield return new WaitForSeconds(0.5f);
        smartS.MasterEventCallBack(2);
    }

    public void SendJikyleToRescue()
    {
        if (GameManager.instance.checkPoints.Contains(CheckPoints.BFDJikyle01Done.ToString()) && !clicked)
        {
            // The clicked flag makes the rescue one-shot even if this method is called again, and
            // disabling the collider stops further clicks on this object.
            clicked = true;
            GetComponent<Collider2D>().enabled = false;

            systemSoundS.PlayItemUseSound();
            smartS.MasterEventCallBack(3);

            saveS.SaveCheckPoint(CheckPoints.BFDJikyle2Activated);
        }
    }

    //BELOW ARE HELPER METHODS

    public void AttachToJikyle()
    {
        smartS.MasterMoveTranslate(0.5f, 0.0f);
    }

    public void DetatchFromJikyle()
    {
        smartS.MasterStopTranslate();
    }

    public void JikyleIsSent()
    {
        smartS.MasterPlayAnimationState("Soldier_Collapse_Back", 0, 1.0f);
        smartS.MasterInitiateParticles(2);
        smartS.MasterDeactivateObject(1);
        GetComponent<Collider2D>().enabled = false;
    }

    public void OneofItemsPickedup()
    {
        smartS.MasterPlayAnimationState("Soldier_Collapse_Back", 0, 1.0f);
        smartS.MasterInitiateParticles(2);
        smartS.MasterDeactivateObject(1);
    }

    public void FirstDialogueDone()
    {
        smartS.MasterPlayAnimationState("Soldier_Collapse_Back", 0, 1.0f);
        smartS.MasterInitiateParticles(2);
        smartS.MasterDeactivateObject(1);
    }

    public void MineHasExploded()
    {
        smartS.MasterPlayAnimationState("Soldier_Collapse_Back", 0, 1.0f);
        smartS.MasterDeactivateObject(1);
        smartS.MasterInitiateParticles(2);
        FirstDialogueSegment();
    }
}
