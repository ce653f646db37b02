/*
 * Debug button that labels its child Text with itemToAdd's name and adds that item to, or removes
 * it from, the Inventory found by tag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DebugAddItem : MonoBehaviour {
    Inventory inventoryS;
    public Item itemToAdd;
    Text text;

    void Start()
    {
        // The Inventory is only looked up outside build index 0, so there inventoryS stays null
        // and AddItem and RemoveItem have nothing to call.
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            inventoryS = GameObject.FindWithTag("Inventory").GetComponent<Inventory>();
        }

        text = GetComponentInChildren<Text>();
        text.text = itemToAdd.itemName;
    }

    public void AddItem()
    {
        inventoryS.AddItem(itemToAdd);
    }

    public void RemoveItem()
    {
        inventoryS.RemoveItem(itemToAdd);
    }
}
