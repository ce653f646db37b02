/*
 * Editor-created item asset holding an ID, English and Japanese names, and a sprite.
 */
using UnityEngine;

[CreateAssetMenu]
public class Item : ScriptableObject
{
    public int itemID;
    public string itemName;
    public string itemName_JPN;
    public Sprite itemSprite; 
}
