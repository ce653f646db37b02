/*
 * Plays a two-part scripted ending through SmartUtilities, timed by waits and by polling
 * GameManager's dialogueActive flag. StartFirstPart places the camera and starts particles 1 to 3.
 * FirstPart then moves the camera, runs dialogues 3, 0 and 1 with shakes, saves
 * PRKSecondPartStarted and calls StartSecondPart, which is public and can also be called directly.
 * SecondPart swaps paired fade indices, cuts the camera away and back under fade-outs, and ends
 * with event callbacks 0 and 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LastSceneControl : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;

    public GameObject naomi;
    public GameObject cameraTarget;

    private Animator naomiAnim;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
        naomiAnim = naomi.GetComponent<Animator>();
    }

    public void StartFirstPart()
    {
        smartS.MasterInitiateParticles(1);
        smartS.MasterInitiateParticles(2);
        smartS.MasterInitiateParticles(3);
        Camera.main.transform.position = new Vector3(-20, 20, -10);
        StartCoroutine("FirstPart");
    }

    IEnumerator FirstPart()
    {
        smartS.MasterInitiateDialogue(3);

        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }

        smartS.MasterCameraMove(0);
        yield return new WaitForSeconds(7f);
        // Set 7 seconds into the camera move, which may still be travelling; the loop below then
        // waits for arrival.
        naomiAnim.SetBool("washMax", true);

        // Unity's Vector3 != is approximate, so this ends once the camera is within a tiny
        // distance of cameraTarget on all three axes, z included; until then it checks every
        // frame.
        while (Camera.main.transform.position != cameraTarget.transform.position)
        {
            yield return null;
        }

        smartS.MasterStopParticles(1);
        smartS.MasterStopParticles(2);
        smartS.MasterStopParticles(3);

        yield return new WaitForSeconds(1f);

        smartS.MasterInitiateDialogue(0);

        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }

        smartS.MasterCameraShakeFlashBoth();
        yield return new WaitForSeconds(1f);
        naomiAnim.SetBool("washMax", false);

        smartS.MasterInitiateDialogue(1);

        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }

        naomiAnim.SetBool("washMax", true);

        smartS.MasterCameraShakeFlashBoth();
        // Saved before StartSecondPart, so the checkpoint marks the second part as begun before
        // any of it plays.
        saveS.SaveCheckPoint(CheckPoints.PRKSecondPartStarted);

        StartSecondPart();
    }

    public void StartSecondPart()
    {
        // Odd indices are faded out with a zero second argument here. SecondPart later fades the
        // even ones out and the odd ones in, pair by pair, then reverses all eight together.
        smartS.MasterFadeOutLerp(1, 0);
        smartS.MasterFadeOutLerp(3, 0);
        smartS.MasterFadeOutLerp(5, 0);
        smartS.MasterFadeOutLerp(7, 0);
        StartCoroutine("SecondPart");
    }

    IEnumerator SecondPart()
    {
        yield return new WaitForSeconds(1f);
        naomiAnim.SetBool("washMax", false);

        yield return new WaitForSeconds(2f);


        smartS.MasterCameraShakeFlashBoth();

        yield return new WaitForSeconds(2f);

        smartS.MasterFadeOutLerp(0, 2f);
        smartS.MasterFadeInLerp(1, 2f);

        yield return new WaitForSeconds(3f);

        naomiAnim.SetBool("lookAtDelana", true);

        yield return new WaitForSeconds(0.5f);

        smartS.MasterFadeOutLerp(2, 2f);
        smartS.MasterFadeInLerp(3, 2f);

        yield return new WaitForSeconds(2f);
        naomiAnim.SetBool("lookAtDelana", false);

        yield return new WaitForSeconds(1f);

        smartS.MasterFadeOutLerp(6, 2f);
        smartS.MasterFadeInLerp(7, 2f);

        yield return new WaitForSeconds(3f);

        smartS.MasterFadeOutLerp(4, 2f);
        smartS.MasterFadeInLerp(5, 2f);

        smartS.MasterInitiateParticles(0);

        yield return new WaitForSeconds(4f);

        // The realtime waits around these fades ignore Time.timeScale, unlike the scaled
        // WaitForSeconds used elsewhere.
        smartS.MasterPlayAudioClip(0);
        smartS.MasterFadeOut();

        yield return new WaitForSecondsRealtime(2f);

        smartS.MasterActivateObject(2);
        // The camera cuts to (35, 0) while faded out, with object 2 active, and returns to the
        // origin under the next fade.
        Camera.main.transform.position = new Vector3(35f, 0f, -10f);
        smartS.MasterFadeIn();

        yield return new WaitForSeconds(3f);

        smartS.MasterInitiateDialogue(5);

        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }

        yield return new WaitForSeconds(2f);

        smartS.MasterFadeOut();

        yield return new WaitForSecondsRealtime(3f);

        Camera.main.transform.position = new Vector3(0f, 0f, -10f);
        smartS.MasterDeactivateObject(2);
        smartS.MasterFadeIn();

        yield return new WaitForSeconds(3f);

        // Dialogue 2 is started but not awaited yet: the fades, the particle stop and the
        // animation run during it, and the wait follows afterwards.
        smartS.MasterInitiateDialogue(2);

        yield return new WaitForSeconds(1f);

        smartS.MasterFadeOutLerp(1, 5f);
        smartS.MasterFadeOutLerp(3, 5f);
        smartS.MasterFadeOutLerp(5, 5f);
        smartS.MasterFadeOutLerp(7, 5f);
        smartS.MasterFadeInLerp(0, 5f);
        smartS.MasterFadeInLerp(2, 5f);
        smartS.MasterFadeInLerp(4, 5f);
        smartS.MasterFadeInLerp(6, 5f);

        smartS.MasterStopParticles(0);

        naomiAnim.SetBool("lookAtDelana", true);

        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }

        naomiAnim.SetBool("washMax", true);

        yield return new WaitForSeconds(2f);

        smartS.MasterInitiateDialogue(4);

        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }

        // Callback 0 fires after dialogue 4; callback 1 follows about 15 seconds later, 12 of them
        // after fader 6 starts its fade-out with argument 10f.
        smartS.MasterEventCallBack(0);

        yield return new WaitForSeconds(3f);

        smartS.MasterActivateObject(0);
        smartS.MasterActivateObject(1);

        smartS.MasterFadeOutLerp(6, 10f);

        yield return new WaitForSeconds(12f);

        smartS.MasterEventCallBack(1);
    }
}
