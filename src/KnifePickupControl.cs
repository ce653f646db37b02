/*
 * Picks up the knife on the first call only, fading out index 0 over one second and firing event
 * callback 1; later calls do nothing.
 */
using UnityEngine;

public class KnifePickupControl : MonoBehaviour
{
    SmartUtilities smartS;

    public bool landMarkKnifePickedup;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void PickupKnife()
    {
        if (!landMarkKnifePickedup)
        {
            smartS.MasterPickupItem();

            smartS.MasterFadeOutLerp(0, 1.0f);
            smartS.MasterEventCallBack(1);
            landMarkKnifePickedup = true;
        }
    }
}
