using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Data kept for each object in the world with a UniqueID component. This data is used to track tags and inventory contents.
/// The lists are get-only properties with no serialized backing field, so JsonUtility will not save
/// them; they live only in memory.
/// </summary>
[System.Serializable]
public class UniqueIDData
{
    /// <summary>
    /// Tags describe individual pieces of data that objects might need to keep track of, for example a "Destroyed" tag. Tags keep track of boolean data like this.
    /// </summary>
    private List<string> tags { get; } = new List<string>();
    /// <summary>
    /// Inventory contents stored for this object
    /// </summary>
    public List<InventorySlot> inventoryData { get; } = new List<InventorySlot>();

    /// <summary>
    /// Checks if the Objects' data contains a tag
    /// </summary>
    public bool ContainsTag(string tag)
    {
        return tags.Contains(tag);
    }

    /// <summary>
    /// Adds a tag to this objects' data
    /// </summary>
    public void AddTag(string tag)
    {
        // Duplicates are allowed; ContainsTag only checks presence.
        tags.Add(tag);
    }

    /// <summary>
    /// Copies the slot references, not the slots, so later changes to those slots show up here too.
    /// </summary>
    public void UpdateInventoryData(List<InventorySlot> inventory)
    {
        // Clearing first makes this a replace, not an append; passing the object's own
        // inventoryData list would empty it.
        inventoryData.Clear();

        foreach (InventorySlot invItem in inventory)
        {
            inventoryData.Add(invItem);
        }
    }
}
