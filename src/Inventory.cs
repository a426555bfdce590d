/*
 * Serializable wrapper around the slot list, so it can be stored as a field of InventoryObject.
 */
using System.Collections.Generic;

[System.Serializable]
public class Inventory{
    public List<InventorySlot> Items = new List<InventorySlot>();
}
