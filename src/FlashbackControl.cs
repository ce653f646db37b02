/*
 * On the first call to FlashBackScene, plays a sound, saves a checkpoint and runs a timed
 * flashback. The sequence shows dialogue, particles and a camera zoom, cross-fades between indices
 * 0 and 1, then saves a second checkpoint and fires event callback 0. FlashBackHasHappened applies
 * the cross-fade's end state with zero duration, and FlashBackDisappear reverses it over five
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlashbackControl : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;
    SystemSoundControl systemSoundS;

    public bool clicked;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
        systemSoundS = GameObject.FindWithTag("AudioPlayer").GetComponent<SystemSoundControl>();
    }

    public void FlashBackScene()
    {
        // Once clicked is set, later calls do nothing, so the sequence and the LMKJikyleClicked
        // checkpoint run once per object.
        if (!clicked)
        {
            clicked = true;
            systemSoundS.PlayItemUseSound();
            StartFlashBackScene();

            saveS.SaveCheckPoint(CheckPoints.LMKJikyleClicked);
        }

    }

    public void StartFlashBackScene()
    {
        StartCoroutine("FlashBack");
    }

    private IEnumerator FlashBack()
    {
        yield return new WaitForSeconds(0.5f);

        smartS.MasterInitiateDialogue(1);

        // This is polled every frame, so the particles start only after the GameManager reports
        // the dialogue closed.
        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }

        // After the dialogue closes, the rest takes 13 s: 2 s of particles, a 2 s pause, 7 s of
        // zoom during which the 5 s cross-fade runs, then 2 s before saving.
        smartS.MasterInitiateParticles(1);
        smartS.MasterInitiateParticles(2);
        smartS.MasterInitiateParticles(3);

        yield return new WaitForSeconds(2.0f);

        smartS.MasterStopParticles(1);
        smartS.MasterStopParticles(2);
        smartS.MasterStopParticles(3);

        yield return new WaitForSeconds(2.0f);

        smartS.MasterStartCameraZoom(0);

        FlashBackAppear();

        yield return new WaitForSeconds(7.0f);

        smartS.MasterEndCameraZoom();

        yield return new WaitForSeconds(2.0f);

        saveS.SaveCheckPoint(CheckPoints.LMKFlashBackHappened);
        smartS.MasterEventCallBack(0);
    }

    public void ActivateJikyle()
    {
        gameObject.GetComponent<Collider2D>().enabled = true;
    }

    public void FlashBackHasHappened()
    {
        smartS.MasterStopParticles(0);
        smartS.MasterFadeOutLerp(0, 0.0f);
        smartS.MasterFadeInLerp(1, 0.0f);
    }

    public void KnifeHasBeenPickedup()
    {

    }

    public void FlashBackAppear()
    {
        smartS.MasterStopParticles(0);
        smartS.MasterFadeOutLerp(0, 5.0f);
        smartS.MasterFadeInLerp(1, 5.0f);
    }

    public void FlashBackDisappear()
    {
        smartS.MasterFadeOutLerp(1, 5.0f);
        smartS.MasterFadeInLerp(0, 5.0f);
        smartS.MasterInitiateParticles(0);
    }

}
