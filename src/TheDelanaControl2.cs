/*
 * Runs the radio scenes and moves delana2. TryToUseRadio plays the first dialogue, saves the
 * radio-not-working checkpoint that RadioControl.ElectrifyRadio checks, then waits. The wait is a
 * per-frame poll for the radio-worked checkpoint, which this class never saves. After the poll
 * ends, the second dialogue plays and FinishedUsingRadio is saved, which
 * Brigade3Control2.MoveBrigade3 requires. moveSpeed is applied to delana2 every physics step.
 */
using System.Collections;
using UnityEngine;

public class TheDelanaControl2 : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;
    public GameObject delana2;
    public GameObject radio;
    public GameObject radioWaves;
    Animator radioWavesAnim;
    public float moveSpeed;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
        radioWavesAnim = radioWaves.GetComponent<Animator>();
    }

    public void DelanaRadioUse()
    {
        StartCoroutine("TryToUseRadio");
    }

    /// <summary>
    /// The useRadio animation runs only while dialogue 0 is open. The checkpoint is saved after the
    /// dialogue closes.
    /// </summary>
    IEnumerator TryToUseRadio()
    {
        yield return new WaitForSeconds(1f);
        smartS.MasterPlayAnimationBool("useRadio", true);
        smartS.MasterInitiateDialogue(0);
        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }
        smartS.MasterPlayAnimationBool("useRadio", false);
        saveS.SaveCheckPoint(CheckPoints.BFD02RadioNotWorking);
        // Calling the public method lets a restored game that already has the first checkpoint
        // start here and skip the first dialogue.
        WaitForRadioToBeElectrified();
    }

    public void WaitForRadioToBeElectrified()
    {
        StartCoroutine("WaitForRadioElectricution");
    }

    IEnumerator WaitForRadioElectricution()
    {
        // Checks the string checkpoint list every frame until the radio-worked entry appears.
        while (!GameManager.instance.checkPoints.Contains(CheckPoints.BFD02RadioWorked.ToString()))
        {
            yield return null;
        }
        radioWavesAnim.SetBool("play", true);

        yield return new WaitForSeconds(2f);
        smartS.MasterPlayAnimationBool("useRadio", true);
        smartS.MasterInitiateDialogue(1);
        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }
        smartS.MasterPlayAnimationBool("useRadio", false);
        saveS.SaveCheckPoint(CheckPoints.BFD02FinishedUsingRadio);
        // The waves keep playing for 3 s after the checkpoint is saved.
        yield return new WaitForSeconds(3f);
        radioWavesAnim.SetBool("play", false);
    }

    public void MoveDelana()
    {
        // Moves delana2 left at 0.4 units/s, which is 0.008 units per 0.02 s step.
        moveSpeed = -0.4f;
    }

    public void StopDelana()
    {
        moveSpeed = 0f;
    }

    public void FinishedUsingRadio()
    {
        smartS.MasterPlayAnimationState("BFD_Shooting_HalfStandLoop_D&G", 0, 1f);
    }

    public void DelanaIsDead()
    {
        smartS.MasterDeactivateObject(0);
        smartS.MasterActivateObject(1);
        smartS.MasterActivateObject(2);
    }

    public void GournamiHitHelper()
    {
        // Deactivating the object also stops its coroutines and FixedUpdate.
        gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        delana2.transform.Translate(moveSpeed * Time.deltaTime, 0f, 0f);
    }
}
