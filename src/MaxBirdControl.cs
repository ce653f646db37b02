using UnityEngine;

/// <summary>
/// Lets the bird toy be taken from the dog only while the dog chew is the selected item. Doing so
/// uses the chew, picks up the toy and activates object 0, once.
/// </summary>
public class MaxBirdControl : MonoBehaviour
{

    SmartUtilities smartS;

    public bool pickedup;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void PickupBirdToyInMaxMouth()
    {
        if(GameManager.instance.selectedItemName == "Dog Chew" && !pickedup)
        {
            smartS.MasterPickupItem();
            smartS.MasterUseItem(0);
            smartS.MasterActivateObject(0);
            pickedup = true;
        }
    }

    /// <summary>
    /// Restores the picked-up state: object 0 shown and this object hidden.
    /// </summary>
    public void BirdPickedup()
    {
        smartS.MasterActivateObject(0);
        gameObject.SetActive(false);
    }
}
