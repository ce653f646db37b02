/*
 * Handles item use on the crib in two steps. The gel must come first, then the bird toy, and each
 * use activates a matching object. The second step disables the collider and this component and
 * fires event callback 0. The helper methods restore either state without consuming items.
 */
using UnityEngine;

public class CribControl : MonoBehaviour
{
    SmartUtilities smartS;

    public bool gelIsUsed;
    public bool birdIsUsed;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void FixBirdToy()
    {
        // Only the first matching branch can fire per call, because the selected item name cannot
        // be both "Gel" and "Bird Toy".
        if (!gelIsUsed && GameManager.instance.selectedItemName == "Gel")
        {
            smartS.MasterUseItem(0);
            smartS.MasterActivateObject(0);
            gelIsUsed = true;
        }

        if (gelIsUsed && !birdIsUsed && GameManager.instance.selectedItemName == "Bird Toy")
        {
            smartS.MasterUseItem(1);
            smartS.MasterActivateObject(1);
            GetComponent<Collider2D>().enabled = false;
            birdIsUsed = true;
            smartS.MasterEventCallBack(0);
            this.enabled = false;
        }

        // Selecting the bird toy, or no item at all, before the gel plays dialogue 3. Any other
        // item before the gel does nothing.
        if (!gelIsUsed && GameManager.instance.selectedItemName == "Bird Toy")
        {
            smartS.MasterInitiateDialogue(3);
        }

        if (!gelIsUsed && string.IsNullOrEmpty(GameManager.instance.selectedItemName))
        {
            smartS.MasterInitiateDialogue(3);
        }
    }

    /// <summary>
    /// Restores the gel step without using an item, so a later FixBirdToy call accepts the bird
    /// toy.
    /// </summary>
    public void GelIsApplied()
    {
        smartS.MasterActivateObject(0);
        gelIsUsed = true;
    }

    /// <summary>
    /// Restores the finished state: both objects are shown, the callback fires, and further
    /// interaction is switched off.
    /// </summary>
    public void BirdIsFixedHelper()
    {
        smartS.MasterActivateObject(0);
        smartS.MasterActivateObject(1);
        smartS.MasterEventCallBack(0);
        GetComponent<Collider2D>().enabled = false;
        this.enabled = false;
    }

    public void YearIsChangedHelper()
    {
        GetComponent<Collider2D>().enabled = false;
        this.enabled = false;
    }
}
