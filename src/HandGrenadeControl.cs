/*
 * The grenade can be picked up once, with dialogue 1. GrenadeIsDropped puts it straight into the
 * dropped state: colliders on, a fixed world position, detached and dynamic.
 */
using UnityEngine;

public class HandGrenadeControl : MonoBehaviour
{
    SmartUtilities smartS;
    
    public bool pickedup;

    Collider2D[] grenadeColliders;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        grenadeColliders = GetComponents<Collider2D>();
    }

    public void PickupHandGrenade()
    {
        if (!pickedup)
        {
            smartS.MasterPickupItem();
            smartS.MasterInitiateDialogue(1);

            pickedup = true;
        }
        
    }

    public void GrenadeIsDropped()
    {
        for (int z = 0; z < grenadeColliders.Length; z++)
        {
            grenadeColliders[z].enabled = true;
        }

        // transform.position is in world space, so setting it before detaching still leaves the
        // grenade at (2, 0, -5).
        transform.position = new Vector3(2.0f, 0.0f, -5.0f);
        transform.parent = null;
        this.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
    }

}
