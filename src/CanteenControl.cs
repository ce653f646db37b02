/*
 * The collider stays off from Awake until CanteenIsReady enables it and activates object 0, and
 * picking up turns it off again so each enable allows one pickup.
 */
using UnityEngine;

public class CanteenControl : MonoBehaviour
{
    SmartUtilities smartS;

    public Item canteen;
    public bool canteenReady;
    public bool sceneChangeCalled;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();

        GetComponent<Collider2D>().enabled = false;
    }

    public void PickupCanteenWithWater()
    {
        GetComponent<Collider2D>().enabled = false;
        smartS.MasterPickupItem();
    }

    public void CanteenIsReady()
    {
        GetComponent<Collider2D>().enabled = true;
        smartS.MasterActivateObject(0);
    }
}
