/*
 * Scene component linking an item asset to an item id and a per-copy uniqueID.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
    public ItemObject item;

    public int itemID;
    public string uniqueID;

}
