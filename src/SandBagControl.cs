/*
 * Handles the sandbags in two clicks. A click with the Knife item cuts them loose, which makes
 * each bag's Rigidbody2D dynamic. A later click picks them up once. The other two methods turn the
 * bag colliders on, and SandBagsAreLoose also sets the loose state again, for a restored game.
 */
using UnityEngine;

public class SandBagControl : MonoBehaviour
{
    SmartUtilities smartS;
    public GameObject[] sandbags;
    public bool cutLoose;
    public bool pickedup;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void PickupSandbags()
    {
        // This check runs before the knife check. On the click that cuts the bags loose, cutLoose
        // is still false here, so that same click cannot also pick them up.
        if (cutLoose && !pickedup)
        {
            smartS.MasterPickupItem();
            pickedup = true;
        }

        if(!cutLoose && GameManager.instance.selectedItemName == "Knife")
        {
            smartS.MasterUseItem(0);
            for (int i = 0; i < sandbags.Length; i++)
            {
                sandbags[i].GetComponent<Rigidbody2D>().isKinematic = false;
            }
            cutLoose = true;
        }
    }

    /// <summary>
    /// Enables the colliders only; kinematic state and cutLoose stay as they were.
    /// </summary>
    public void MineHasExploded()
    {
        for (int i = 0; i < sandbags.Length; i++)
        {
            sandbags[i].GetComponent<Collider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Combines cutting loose and enabling the colliders without using the knife item.
    /// </summary>
    public void SandBagsAreLoose()
    {
        for (int i = 0; i < sandbags.Length; i++)
        {
            sandbags[i].GetComponent<Collider2D>().enabled = true;
            sandbags[i].GetComponent<Rigidbody2D>().isKinematic = false;
        }
        cutLoose = true;
    }
}
