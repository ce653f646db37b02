/*
 * The matchbox can be taken only while Acorns is the selected item and only once. Item 0 is used,
 * the matchbox is picked up, then callback 0 and dialogue 2 run.
 */
using UnityEngine;

public class MatchControl : MonoBehaviour
{
    SmartUtilities smartS;
    public bool pickedup;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void PickupMatchbox()
    {
        if(GameManager.instance.selectedItemName == "Acorns" && !pickedup)
        {
            smartS.MasterUseItem(0);
            smartS.MasterPickupItem();
            smartS.MasterEventCallBack(0);
            smartS.MasterInitiateDialogue(2);
            pickedup = true;
        }
    }

}
