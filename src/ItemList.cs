/*
 * Asset holding the items the loading scene adds by array index.
 */
using UnityEngine;

[CreateAssetMenu]
public class ItemList : ScriptableObject
{
	public Item[] Items;
}
