/*
 * Inventory asset that stores slots, adds and removes items, and saves or loads itself as JSON.
 * Consumables stack by item Id, while every other type gets its own slot. After any
 * deserialization each slot's item reference is rebuilt from the database using the slot's ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[CreateAssetMenu(fileName = "New Inventory", menuName = "Inventory System/Inventory")]
public class InventoryObject : ScriptableObject, ISerializationCallbackReceiver
{
    public string savePath;
    public ItemDatabaseObject database;
    public Inventory Container;

    /// <summary>
    /// Consumables merge into the first slot with the same Id, and the new uniqueID is dropped
    /// then. For example, adding 3 of Id 5 to a slot holding 2 gives 5. Other types always get a
    /// new slot, so identical gear stays distinct by uniqueID.
    /// </summary>
    public void AddItem(ItemObject _item, int _amount, string uniqueID)
    {
        //check if item is stackable
        if (_item.type.ToString() == "Consumeable")
        {
            for (int i = 0; i < Container.Items.Count; i++)
            {
                if (Container.Items[i].item.Id == _item.Id)
                {
                    Container.Items[i].AddAmount(_amount);

                    return;
                }
            }
            Container.Items.Add(new InventorySlot(_item.Id,_item, _amount, uniqueID));
        }
        else
        {
            Container.Items.Add(new InventorySlot(_item.Id,_item, _amount, uniqueID));
        }
    }

    /// <summary>
    /// Only the first matching slot changes. It returns 1 when a copy remains or nothing matched,
    /// and 0 when the last copy's slot was deleted. For example, amount 2 becomes 1 and returns 1,
    /// while amount 1 is removed and returns 0.
    /// </summary>
    public int RemoveItem(int id)
    {
        for (var i = 0; i < Container.Items.Count; i++)
        {
            if (Container.Items[i].item.Id == id)
            {
                if (Container.Items[i].amount > 1) //not last one 
                {
                    Container.Items[i].RemoveAmount(1);
                    return 1;
                }
                else //last one
                {
                    // Removing inside the loop is harmless because the method returns right after.
                    Container.Items.Remove(Container.Items[i]);
                    return 0;
                }
            }
        }
        return 1;
    }

    public void OnAfterDeserialize()
    {
        for (int i = 0; i < Container.Items.Count; i++)
        {
            // The item reference is always replaced by the database entry for the slot's ID, so
            // the ID alone decides which asset the slot holds.
            Container.Items[i].item = database.GetItem[Container.Items[i].ID];
        }
    }

    public void OnBeforeSerialize()
    {
    }

    [ContextMenu("Save")]
    public void Save()
    {
        // Serializes the whole asset, including savePath and the database reference, with pretty
        // printing.
        string saveData = JsonUtility.ToJson(this, true);
        // savePath is appended without a separator, so it must supply its own leading slash.
        File.WriteAllText(Application.persistentDataPath + savePath, saveData);
    }

    [ContextMenu("Load")]
    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + savePath))
        {
            // A missing file leaves the asset unchanged; otherwise its fields are overwritten in
            // place.
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Application.persistentDataPath + savePath), this);
        }
    }

    [ContextMenu("Clear")]
    public void Clear()
    {
        // Replaces the container with a new empty one instead of clearing the existing list.
        Container = new Inventory();
    }
}
