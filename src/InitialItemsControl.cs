/*
 * Gates the shovel and sandbags puzzle on the mine blast. The shovel and cigar pickups stay inert
 * until MineHasExploded enables their colliders and physics; after that, CreateDitch accepts the
 * selected item. Three flags hold the progress. The ditch counts as made, and its checkpoint is
 * saved, only when the second of the two items is used. The helpers set the same flags and visuals
 * directly, without an item being used.
 */
using UnityEngine;

public class InitialItemsControl : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;

    public GameObject pickupShovel, pickupCigar;

    Collider2D[] shovelCollider;
    Collider2D[] cigarCollider;

    public bool mineHasExploded, shovelUsed, sandbagsUsed;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
    }

    void Start()
    {
        // A duration of 0 hides both fade targets at once. Index 0 goes with the shovel and index
        // 1 with the sandbags, as CreateDitch shows.
        smartS.MasterFadeOutLerp(0, 0.0f);
        smartS.MasterFadeOutLerp(1, 0.0f);

        // Colliders are read in Start, so MineHasExploded or a helper called before Start would
        // find these arrays null.
        shovelCollider = pickupShovel.GetComponents<Collider2D>();
        cigarCollider = pickupCigar.GetComponents<Collider2D>();

        for (int i = 0; i < shovelCollider.Length; i++)
        {
            shovelCollider[i].enabled = false;
        }

        for (int i = 0; i < cigarCollider.Length; i++)
        {
            cigarCollider[i].enabled = false;
        }
    }

    public void MineHasExploded()
    {
        for (int i = 0; i < shovelCollider.Length; i++)
        {
            shovelCollider[i].enabled = true;
        }

        for (int i = 0; i < cigarCollider.Length; i++)
        {
            cigarCollider[i].enabled = true;
        }

        // Turning off isKinematic hands the pickups to the physics engine, so they can fall or be
        // knocked loose.
        pickupShovel.GetComponent<Rigidbody2D>().isKinematic = false;
        pickupCigar.GetComponent<Rigidbody2D>().isKinematic = false;

        mineHasExploded = true;
    }

    public void CreateDitch()
    {
        // Each item has two blocks: one runs while the other item is still unused, the other
        // finishes the ditch once it has been used. Example: using the shovel first sets
        // shovelUsed; using the sandbags next fails this block and runs the second, which disables
        // this collider and saves BFDDitchCreated. A block's own flag stops the following block
        // from also running in the same call.
        if (mineHasExploded && !sandbagsUsed && !shovelUsed && GameManager.instance.selectedItemName == "Sandbags")
        {
            smartS.MasterUseItem(0);
            smartS.MasterFadeInLerp(1, 1.0f);
            sandbagsUsed = true;
        }

        if (mineHasExploded && !sandbagsUsed && shovelUsed && GameManager.instance.selectedItemName == "Sandbags")
        {
            GetComponent<Collider2D>().enabled = false;
            smartS.MasterUseItem(0);
            smartS.MasterFadeInLerp(1, 1.0f);
            saveS.SaveCheckPoint(CheckPoints.BFDDitchCreated);
            sandbagsUsed = true;
        }

        if (mineHasExploded && !shovelUsed && !sandbagsUsed && GameManager.instance.selectedItemName == "Shovel")
        {
            smartS.MasterUseItem(1);
            smartS.MasterFadeInLerp(0, 1.0f);
            shovelUsed = true;
        }

        if (mineHasExploded && !shovelUsed && sandbagsUsed && GameManager.instance.selectedItemName == "Shovel")
        {
            GetComponent<Collider2D>().enabled = false;
            smartS.MasterUseItem(1);
            smartS.MasterFadeInLerp(0, 1.0f);
            saveS.SaveCheckPoint(CheckPoints.BFDDitchCreated);
            shovelUsed = true;
        }

    }

    // BELOW ARE HELPER METHODS

    public void ShovelUsedHelper()
    {
        smartS.MasterFadeInLerp(0, 1.0f);
        shovelUsed = true;
        mineHasExploded = true;
    }

    public void SandbagsUsedHelper()
    {
        if (pickupCigar.activeSelf)
        {
            for (int i = 0; i < cigarCollider.Length; i++)
            {
                cigarCollider[i].enabled = true;
            }

            pickupCigar.GetComponent<Rigidbody2D>().isKinematic = false;
        }

        smartS.MasterFadeInLerp(1, 1.0f);
        sandbagsUsed = true;
        mineHasExploded = true;
    }

    /// <summary>
    /// Unlike the other two helpers, this one sets none of the three flags. It only shows both
    /// fades and turns this object's collider off.
    /// </summary>
    public void DitchCreatedHelper()
    {
        if (pickupCigar.activeSelf)
        {
            for (int i = 0; i < cigarCollider.Length; i++)
            {
                cigarCollider[i].enabled = true;
            }

            pickupCigar.GetComponent<Rigidbody2D>().isKinematic = false;
        }

        smartS.MasterFadeInLerp(0, 1.0f);
        smartS.MasterFadeInLerp(1, 1.0f);
        gameObject.GetComponent<Collider2D>().enabled = false;
    }
}
