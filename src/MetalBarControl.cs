/*
 * The metal bar is picked up once, firing event callback 0. RockHasExploded makes its Rigidbody2D
 * dynamic so it falls under physics, and MetalBarIsPickedup fires the callback and deactivates the
 * bar.
 */
using UnityEngine;

public class MetalBarControl : MonoBehaviour
{
    SmartUtilities smartS;

    public bool pickedup;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void PickupMetalBar()
    {
        if (!pickedup)
        {
            smartS.MasterPickupItem();

            pickedup = true;
            smartS.MasterEventCallBack(0);
        }
        
    }

    public void RockHasExploded()
    {
        this.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
    }

    public void MetalBarIsPickedup()
    {
        smartS.MasterEventCallBack(0);
        this.gameObject.SetActive(false);
    }

}
