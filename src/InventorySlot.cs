/// <summary>
/// Serializable inventory entry combining an item id and asset, a stack count, a per-entry uniqueID
/// and an equipped flag.
/// </summary>
[System.Serializable]
public class InventorySlot
{
    public int ID;
    public ItemObject item;
    public int amount;
    public string uniqueID;
    public bool isEquiped;

    public InventorySlot(int id, ItemObject _item, int _amount, string _uniqueID)
    {
        ID = id;
        item = _item;
        amount = _amount;
        uniqueID = _uniqueID;
    }

    /// <summary>
    /// Leaves ID at 0 and uniqueID null, so slots built here are not matched by uniqueID lookups
    /// and are relinked by ID 0.
    /// </summary>
    public InventorySlot(ItemObject _item, int _amount)
    {
        item = _item;
        amount = _amount;
    }
    
    public void AddAmount(int value)
    {
        amount += value;
    }
    
    /// <summary>
    /// No clamping, so removing more than the amount leaves it zero or negative.
    /// </summary>
    public void RemoveAmount(int value)
    {
        amount -= value;
    }
}
