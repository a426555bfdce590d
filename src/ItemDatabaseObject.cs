using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All items of one inventory, in position order. GetItem finds an item by its Id and is filled
/// again from Items each time the asset is deserialized.
/// </summary>
[CreateAssetMenu(fileName = "New Item Database", menuName = "Inventory System/Items/Database")]
public class ItemDatabaseObject : ScriptableObject, ISerializationCallbackReceiver
{
    public ItemObject[] Items;
    public Dictionary<int, ItemObject> GetItem = new Dictionary<int, ItemObject>();

    public void OnAfterDeserialize()
    {
        GetItem = new Dictionary<int, ItemObject>();
        for (int i = 0; i < Items.Length; i++)
        {
            GetItem.Add(Items[i].Id, Items[i]);
        }
    }

    public void OnBeforeSerialize()
    {
    }
}
