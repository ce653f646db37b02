using UnityEngine;
using System.Collections;

/// <summary>
/// Handles the year object that opens the portal. Its collider is off until the portal sequence
/// starts dialogue 4. From then on, using the "Info 1918" item closes the portal animation and
/// fires event callback 0, once. The helper methods restore portal animation states directly.
/// </summary>
public class Year2017Control : MonoBehaviour
{
    SmartUtilities smartS;

    public GameObject portal;
    Animator portalAnim;

    public bool pickedup;
    public bool timeForYearMove;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        // The collider starts disabled, so the object cannot be interacted with before the wall
        // shift.
        GetComponent<Collider2D>().enabled = false;
        portalAnim = portal.GetComponent<Animator>();
    }

    public void TimeForWallShift()
    {
        smartS.MasterCameraShake();
        portalAnim.SetBool("activate", true);
        StartCoroutine("StartPortal");
    }

    IEnumerator StartPortal()
    {
        yield return new WaitForSeconds(1);
        smartS.MasterInitiateDialogue(4);
        // This waits until dialogue 4 is reported active, not until it closes. The collider and
        // timeForYearMove are set as soon as the dialogue opens.
        while (!GameManager.instance.dialogueActive)
        {
            yield return null;
        }
        GetComponent<Collider2D>().enabled = true;
        timeForYearMove = true;
    }

    public void UseItemYear1918()
    {
        // All four conditions must hold: the right item, the portal stage reached, no dialogue
        // open, and not used before.
        if (GameManager.instance.selectedItemName == "Info 1918" && timeForYearMove && !GameManager.instance.dialogueActive && !pickedup)
        {
            smartS.MasterUseItem(0);
            portalAnim.SetBool("activate", false);
            smartS.MasterEventCallBack(0);
            pickedup = true;
        }
    }

    public void YearChangedHelper()
    {
        // Jumps Portal_Enter to its last frame to restore the entered state.
        portalAnim.Play("Portal_Enter", 0, 1f);
    }

    public void LeavePortalHelper()
    {
        portalAnim.SetBool("leavePortal", true);
    }
}
