/*
 * Repairs a radio from two parts, Piece of Metal and Duct Tape, used in either order while that
 * item is selected. Start hides both parts with zero-duration fades. The first part used only
 * fades in; the second also disables the collider, fires callback 0, saves LMKRadioFixed and
 * starts RadioIsFixed. That coroutine plays the wave animation and dialogue 3, saves and fires
 * callback 0 again once the dialogue closes, and stops the waves 5 s later. The last four methods
 * set the parts and collider directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RadioFix : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;

    public GameObject radioWaves;
    Animator radioWavesAnim;

    public bool metalBarUsed;
    public bool ductTapeUsed;
    public bool radioFixed;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();

        radioWavesAnim = radioWaves.GetComponent<Animator>();
    }

    private void Start()
    {
        smartS.MasterFadeOutLerp(0, 0.0f);
        smartS.MasterFadeOutLerp(1, 0.0f);
    }

    public void FixRadio()
    {
        // Each branch needs a given item name and a flag pattern the others exclude, so one call
        // runs at most one branch; with tape then metal, the first call takes the third branch and
        // the second call takes this second one.
        if(!metalBarUsed && !ductTapeUsed && GameManager.instance.selectedItemName == "Piece of Metal")
        {
            smartS.MasterUseItem(0);
            smartS.MasterFadeInLerp(0, 1.0f);
            metalBarUsed = true;
        }

        if(!metalBarUsed && ductTapeUsed && GameManager.instance.selectedItemName == "Piece of Metal")
        {
            GetComponent<Collider2D>().enabled = false;
            smartS.MasterUseItem(0);
            smartS.MasterFadeInLerp(0, 1.0f);
            smartS.MasterEventCallBack(0);
            saveS.SaveCheckPoint(CheckPoints.LMKRadioFixed);
            metalBarUsed = true;
            radioFixed = true;
            StartCoroutine("RadioIsFixed");
        }

        if(!ductTapeUsed && !metalBarUsed && GameManager.instance.selectedItemName == "Duct Tape")
        {
            smartS.MasterUseItem(1);
            smartS.MasterFadeInLerp(1, 1.0f);
            ductTapeUsed = true;
        }

        if(!ductTapeUsed && metalBarUsed && GameManager.instance.selectedItemName == "Duct Tape")
        {
            GetComponent<Collider2D>().enabled = false;
            smartS.MasterUseItem(1);
            smartS.MasterFadeInLerp(1, 1.0f);
            smartS.MasterEventCallBack(0);
            saveS.SaveCheckPoint(CheckPoints.LMKRadioFixed);
            ductTapeUsed = true;
            radioFixed = true;
            StartCoroutine("RadioIsFixed");
        }
    }

    private IEnumerator RadioIsFixed()
    {
        radioWavesAnim.SetBool("play", true);
        smartS.MasterInitiateDialogue(3);

        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }
        saveS.SaveCheckPoint(CheckPoints.LMKRadioFixed);
        smartS.MasterEventCallBack(0);

        yield return new WaitForSeconds(5.0f);

        radioWavesAnim.SetBool("play", false);
    }

    public void ActivateRadio()
    {
        gameObject.GetComponent<Collider2D>().enabled = true;
    }

    public void MetalBarIsOn()
    {
        smartS.MasterFadeInLerp(0, 0.0f);
        metalBarUsed = true;
    }

    public void DuctTapeIsOn()
    {
        smartS.MasterFadeInLerp(1, 0.0f);
        ductTapeUsed = true;
    }

    public void RadioHasBeenFixed()
    {
        smartS.MasterFadeInLerp(0, 0.0f);
        smartS.MasterFadeInLerp(1, 0.0f);
        this.enabled = false;
    }
}
