/*
 * Lets an inventory item be used on this object once the player is close enough horizontally.
 * Update enables this object's EventTrigger only within 2.5 units on x. UseTheItem takes an index
 * into itemsToBeUsed, plays a sound and particles at this object, and removes that entry's item.
 * It then records the entry's checkpoint once and refreshes hints, and finally keeps or
 * deactivates the object according to useType. Awake finds the inventory, hint manager and audio
 * player by tag, so objects with those tags must exist in the scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Initiator_ItemUse : MonoBehaviour {
    #region VARIABLES

    //DEACTIVATE GAMEOBJECT OR DO NOTHING
    public enum UseType
    {
        //CHOOSE EITHER OR
        DontDoAnything = 0,
        Deactivate = 1
    }
    /// <summary>
    /// Decides what happens to this object at the end of UseTheItem.
    /// </summary>
    public UseType useType;

    private Inventory inventoryS;
    private HintManager hintManagerS;
    private SystemSoundControl systemSoundS;

    [Space(5)]
    public ParticleSystem itemUseParticles;

    //FOR DIFFERENT ITEMS
    [System.Serializable]
    public class ItemsToUse
    {
        /// <summary>
        /// The itemID given to UseTheItem indexes the array of these entries; each entry pairs one
        /// usable item with an optional checkpoint.
        /// </summary>
        public Item itemToBeUsed;
        //WHICH CHECKPOINT TO SAVE
        [Header("SAVE CHECKPOINT FOR THIS ITEM USE?")]
        [Space(5)]
        public CheckPoints checkpointToSave;
    }
    //CREATE AN ARRAY 
    public ItemsToUse[] itemsToBeUsed;

    GameObject player;

    public Vector3 playerPos;
    public float distance;

    public bool playerExists;

    EventTrigger eventTrigger;
    #endregion

    #region FUNCTIONS

    void Awake()
    {
        inventoryS = GameObject.FindWithTag("Inventory").GetComponent<Inventory>();
        hintManagerS = GameObject.FindWithTag("HintManager").GetComponent<HintManager>();
        systemSoundS = GameObject.FindWithTag("AudioPlayer").GetComponent<SystemSoundControl>();

        // The player is optional. Without one, playerExists stays false, Update does nothing and
        // the EventTrigger keeps whatever state it had.
        if (GameObject.FindWithTag("Player") != null)
        {
            player = GameObject.FindWithTag("Player");
            playerExists = true;
            eventTrigger = GetComponent<EventTrigger>();
        }
    }

    //USE THE ITEM
    public void UseTheItem(int itemID)
    {
        // The particle system is moved onto this object before it plays, so the effect appears
        // here wherever it sat before.
        itemUseParticles.transform.position = gameObject.transform.position;
        // The checkpoint is stored by its enum member name, the same string form SmartSave checks
        // against.
        string checkpointName = itemsToBeUsed[itemID].checkpointToSave.ToString();

        systemSoundS.PlayItemUseSound();

        //REMOVE THE ITEM FROM THE INVENTORY
        inventoryS.RemoveItem(itemsToBeUsed[itemID].itemToBeUsed);
        itemUseParticles.Play();


        //SAVE THE CHECKPOINT FOR THIS ITEM USE?
        if (itemsToBeUsed[itemID].checkpointToSave != CheckPoints.SelectCheckpoint)
        {
            //IF THE CHECKPOINT DOESNT CONTAIN WHAT WE TRIED TO SAVE
            if (!GameManager.instance.checkPoints.Contains(checkpointName))
            {
                //SAVE THE CHECKPOINT
                GameManager.instance.checkPoints.Add(checkpointName);
                GameManager.instance.Save();
                hintManagerS.UpdateHintID();
            }
        }

        //DEACTIVATE THE GAMEOBJECT OR DO NOTHING
        switch (useType)
        {
            case UseType.DontDoAnything:
                break;
            case UseType.Deactivate:
                gameObject.SetActive(false);
                break;
        }
    }

    #endregion

    #region UPDATE FUNTION

    void Update()
    {
        if (playerExists)
        {
            playerPos = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z);

            // Only horizontal distance counts. An object at x = 10 and a player at x = 8 are 2
            // apart, under 2.5, so the trigger is enabled whatever the height difference.
            distance = Mathf.Abs(transform.position.x - player.transform.position.x);

            if (distance < 2.5f)
            {
                eventTrigger.enabled = true;
            }
            else
            {
                eventTrigger.enabled = false;
            }
        }
    }

    #endregion
}
