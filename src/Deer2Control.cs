/*
 * Sends the deer back across the scene with a hand grenade attached, drops the grenade after 12
 * seconds and hides the deer 10 seconds later. GrenadePickedup hides the deer, and
 * GrenadeIsDropped only disables this script.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Deer2Control : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;

    public GameObject handGrenade;
    Collider2D[] grenadeColliders;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
    }

    private void Start()
    {
        // All grenade colliders are cached so DropGrenade can switch every one of them on.
        grenadeColliders = handGrenade.GetComponents<Collider2D>();
    }

    public void ReturnToScene()
    {
        smartS.MasterMoveTranslate(2.5f,0.0f);
        smartS.MasterPlayAnimationBool("deerRun", true);

        StartCoroutine("DropGrenade");
    }

    private IEnumerator DropGrenade()
    {
        yield return new WaitForSeconds(12.0f);

        for (int z = 0; z < grenadeColliders.Length; z++)
        {
            grenadeColliders[z].enabled = true;
        }
        handGrenade.GetComponent<Rigidbody2D>().isKinematic = false;
        // Detaching from the deer lets the now dynamic grenade fall on its own instead of moving
        // with its parent.
        handGrenade.transform.parent = null;
        saveS.SaveCheckPoint(CheckPoints.FSTGrenadeDropped);
        

        yield return new WaitForSeconds(10.0f);

        this.gameObject.SetActive(false);
    }

    public void GrenadePickedup()
    {
        this.gameObject.SetActive(false);
    }

    public void GrenadeIsDropped()
    {
        this.enabled = false;
    }

}
