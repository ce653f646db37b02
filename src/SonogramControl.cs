using UnityEngine;
using System.Collections;

/// <summary>
/// On the first touch, shakes and flashes the camera and plays a glitch animation. After 2 s it
/// starts dialogue 1, picks the item up once the dialogue closes, and hides the object a second
/// later.
/// </summary>
public class SonogramControl : MonoBehaviour
{
    SmartUtilities smartS;
    Animator anim;

    public bool sonogramTouched;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        anim = GetComponent<Animator>();
    }


    public void ItemPickup()
    {
        // sonogramTouched makes later touches no-ops while the sequence runs and afterwards.
        if (!sonogramTouched)
        {
            smartS.MasterCameraShakeFlashBoth();
            sonogramTouched = true;
            StartCoroutine("SonogramGlitch");
        }
    }

    IEnumerator SonogramGlitch()
    {
        anim.SetBool("startGlitch", true);
        yield return new WaitForSeconds(2.0f);
        smartS.MasterInitiateDialogue(1);
        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }
        // The pickup happens only after the dialogue is closed, then the object lingers for 1 s.
        smartS.MasterPickupItem();
        yield return new WaitForSeconds(1.0f);
        gameObject.SetActive(false);
    }
}
