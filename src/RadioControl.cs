/*
 * Handles the radio in three stages. A click with the Electricity item uses that item once, but
 * only after the radio-not-working checkpoint. DropRadio swaps objects 0 and 1 and plays the wave
 * animation for ten seconds once time runs at normal speed. The helper methods set the later
 * states directly, and each one sets clicked, so the item cannot be used on the radio again.
 */
using System.Collections;
using UnityEngine;

public class RadioControl : MonoBehaviour
{
    SmartUtilities smartS;
    public bool clicked;
    public GameObject radioWaves;
    Animator radioWavesAnim;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        radioWavesAnim = radioWaves.GetComponent<Animator>();
    }

    public void ElectrifyRadio()
    {
        // All three conditions must hold: the checkpoint string is recorded, the selected item
        // name is exactly "Electricity", and the radio has not been used. clicked is set only on
        // success.
        if (GameManager.instance.checkPoints.Contains(CheckPoints.BFD02RadioNotWorking.ToString()) && GameManager.instance.selectedItemName == "Electricity" && !clicked)
        {
            smartS.MasterUseItem(0);
            clicked = true;
        }
    }

    public void RadioWorked()
    {
        // With its collider off, the radio no longer receives clicks.
        GetComponent<Collider2D>().enabled = false;
    }

    public void DropRadio()
    {
        smartS.MasterDeactivateObject(0);
        smartS.MasterActivateObject(1);
        StartCoroutine("RadioWave");
    }

    IEnumerator RadioWave()
    {
        // Waits until Time.timeScale is exactly 1, so the waves do not start while time runs
        // slowed or paused.
        while (Time.timeScale != 1)
        {
            yield return null;
        }
        radioWavesAnim.SetBool("play", true);
        // These 10 s are scaled time.
        yield return new WaitForSeconds(10f);
        radioWavesAnim.SetBool("play", false);
        enabled = false;
    }

    public void DelanaIsDeadHelper()
    {
        clicked = true;
        smartS.MasterDeactivateObject(0);
        smartS.MasterActivateObject(1);
        radioWavesAnim.SetBool("play", true);
        StartCoroutine("StopRadioWave");
    }

    IEnumerator StopRadioWave()
    {
        // Realtime waiting still ends after 5 s even if the time scale is 0 or reduced.
        yield return new WaitForSecondsRealtime(5f);
        radioWavesAnim.SetBool("play", false);
        enabled = false;
    }

    /// <summary>
    /// Same end layout as DropRadio, but with no wave animation.
    /// </summary>
    public void BothDeadHelper()
    {
        clicked = true;
        smartS.MasterDeactivateObject(0);
        smartS.MasterActivateObject(1);
        enabled = false;
    }
}
