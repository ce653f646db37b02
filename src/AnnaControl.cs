/*
 * Drives a one-time scripted exit for this character once the first dialogue checkpoint exists. A
 * tap through MoveAna saves a checkpoint and starts the AnaMove coroutine. AnaMove waits out a
 * dialogue, ramps moveSpeed and fires two timed event callbacks before saving the leaving
 * checkpoint and hiding the object. FixedUpdate turns moveSpeed into leftward motion. AnnaIsGone
 * is the shortcut to the same hidden end state.
 */
using UnityEngine;
using System.Collections;

public class AnnaControl : MonoBehaviour
{

    SmartUtilities smartS;
    SmartSave saveS;
    SystemSoundControl systemSoundS;
    public float moveSpeed;

    public bool clicked;

    Animator anim;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
        anim = GetComponent<Animator>();
        systemSoundS = GameObject.FindWithTag("AudioPlayer").GetComponent<SystemSoundControl>();
    }

    public void MoveAna()
    {
        // Ignored until the FirstDialogueDone checkpoint is saved; clicked makes any later tap a
        // no-op.
        if (GameManager.instance.checkPoints.Contains(CheckPoints.FirstDialogueDone.ToString()) && !clicked)
        {
            systemSoundS.PlayItemUseSound();
            // The tapped checkpoint is saved before the walk starts, so it exists even if the
            // sequence is cut short.
            saveS.SaveCheckPoint(CheckPoints.BBRAnnaIsTapped);
            StartCoroutine("AnaMove");
            clicked = true;
        }
    }

    IEnumerator AnaMove()
    {
        smartS.MasterInitiateDialogue(1);
        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }
        // Speed rises by 0.2 every 0.1 s, so it reaches about 1.6 after roughly eight steps, in
        // under a second.
        anim.SetBool("startWalking", true);
        while (moveSpeed < 1.6f)
        {
            moveSpeed += 0.2f;
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(3.0f);
        smartS.MasterEventCallBack(0);
        yield return new WaitForSeconds(6.0f);
        smartS.MasterEventCallBack(1);
        // The leaving checkpoint is saved only after both callbacks have fired.
        saveS.SaveCheckPoint(CheckPoints.BBRAnnaIsGone);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Jumps straight to the end state of AnaMove without its callbacks or checkpoint.
    /// </summary>
    public void AnnaIsGone()
    {
        gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        // Negative x moves the object left in local space; inside FixedUpdate, Time.deltaTime
        // gives the fixed step.
        transform.Translate(-moveSpeed * Time.deltaTime, 0f, 0f);
    }
}
