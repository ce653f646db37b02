using UnityEngine;
using System.Collections;

/// <summary>
/// Handles the character's wall-facing pose and the portal entry sequence. EnterPortal starts
/// particles, then a coroutine runs two dialogues with a callback after each, plays the enter
/// animation, and fades in three groups. It also starts the arm spin that FixedUpdate applies.
/// GelHasBeenApplied restores the wall-facing pose at once.
/// </summary>
public class KyleControl : MonoBehaviour
{
    SmartUtilities smartS;

    public GameObject longArm;
    public GameObject shortArm;

    public float spinSpeedLong;
    public float spinSpeedShort;

    public bool spin;

    Animator anim;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        anim = GetComponent<Animator>();
    }

    public void FaceWall()
    {
        anim.SetBool("faceWall", true);
    }

    public void EnterPortal()
    {
        smartS.MasterinitiateAllParticles();
        StartCoroutine("SceneChange");
    }

    /// <summary>
    /// Each dialogue wait polls dialogueActive once per frame. Callback 1 fires before the enter
    /// animation and callback 0 only at the very end.
    /// </summary>
    IEnumerator SceneChange()
    {
        yield return new WaitForSeconds(1f);
        smartS.MasterInitiateDialogue(5);
        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }
        smartS.MasterEventCallBack(1);
        anim.SetBool("enterPortal", true);
        yield return new WaitForSeconds(3f);
        // Spinning starts 3 s into the enter animation and never stops once set.
        spin = true;
        smartS.MasterFadeInLerp(0, 1.0f);
        smartS.MasterFadeInLerp(1, 1.0f);
        smartS.MasterFadeInLerp(2, 1.0f);
        yield return new WaitForSeconds(2f);
        smartS.MasterInitiateDialogue(6);
        smartS.MasterStopAllParticles();
        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }
        smartS.MasterEventCallBack(0);
    }

    public void GelHasBeenApplied()
    {
        // Plays the face-wall state at normalized time 1, its last frame, so the pose is restored
        // without the animation.
        anim.Play("Kyle_FaceWall_Babyroom", 0, 1f);
    }

    private void FixedUpdate()
    {
        if (spin)
        {
            // Both arms turn about the z axis at their own speeds, in degrees per second.
            longArm.transform.Rotate(Vector3.forward, spinSpeedLong * Time.deltaTime);
            shortArm.transform.Rotate(Vector3.forward, spinSpeedShort * Time.deltaTime);
        }
    }
}
