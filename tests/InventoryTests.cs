/*
 * Builds items, item databases and inventories directly as ScriptableObject instances, without
 * running the game, and checks stacking, removal, saving and loading, and the equipped flag that
 * ChangeMainHand keeps on inventory slots.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The inventory rules the chest, trade, battle and menu jobs rest on.</summary>
public class InventoryTests
{
    /// <summary>
    /// Creates an item of the given type with only its Id set; items in separate inventories share
    /// ids freely since each inventory gets its own database.
    /// </summary>
    private static T Item<T>(int id) where T : ItemObject
    {
        T item = ScriptableObject.CreateInstance<T>();
        item.Id = id;
        return item;
    }

    private static InventoryObject Inventory(params ItemObject[] items)
    {
        ItemDatabaseObject database = ScriptableObject.CreateInstance<ItemDatabaseObject>();
        database.Items = items;
        // OnAfterDeserialize is run by hand after Items is set, so the database sees the full
        // list.
        database.OnAfterDeserialize();
        InventoryObject inventory = ScriptableObject.CreateInstance<InventoryObject>();
        inventory.database = database;
        // The save path is appended to Application.persistentDataPath, which is why it starts with
        // a slash.
        inventory.savePath = "/inventory.json";
        return inventory;
    }

    [Fact]
    public void AddItemStacksConsumablesByIdAndGivesEquipmentANewSlotEachTime()
    {
        PotionObject potion = Item<PotionObject>(0);
        WeaponObject sword = Item<WeaponObject>(0);
        InventoryObject consumables = Inventory(potion);
        InventoryObject equipment = Inventory(sword);

        // Potions with the same id merge into one slot of 5 that keeps the first uniqueID, "a",
        // while each sword gets its own slot.
        consumables.AddItem(potion, 2, "a");
        consumables.AddItem(potion, 3, "b");
        equipment.AddItem(sword, 1, "a");
        equipment.AddItem(sword, 1, "b");

        Assert.Single(consumables.Container.Items);
        Assert.Equal(5, consumables.Container.Items[0].amount);
        Assert.Equal("a", consumables.Container.Items[0].uniqueID);
        Assert.Equal(2, equipment.Container.Items.Count);
    }

    [Fact]
    public void RemoveItemReturnsOneWhileACountIsLeftAndZeroWhenTheSlotGoes()
    {
        PotionObject potion = Item<PotionObject>(0);
        InventoryObject inventory = Inventory(potion);
        inventory.AddItem(potion, 2, "");

        // Worked through: 2 units become 1 and the call returns 1; the last unit removes the slot
        // and returns 0; with nothing left the call returns 1, so 0 is the only sign that a slot
        // went.
        Assert.Equal(1, inventory.RemoveItem(0));
        Assert.Equal(1, inventory.Container.Items[0].amount);
        Assert.Equal(0, inventory.RemoveItem(0));
        Assert.Empty(inventory.Container.Items);
        Assert.Equal(1, inventory.RemoveItem(0));
    }

    [Fact]
    public void SaveThenLoadBringsBackTheSavedSlotsWithTheirItemsFromTheDatabase()
    {
        // A fresh temporary folder keeps this test's save file apart from those of other tests and
        // earlier runs.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        PotionObject health = Item<PotionObject>(0);
        PotionObject mana = Item<PotionObject>(1);
        InventoryObject inventory = Inventory(health, mana);
        inventory.AddItem(mana, 3, "m");
        inventory.Save();

        // Load undoes these changes, and the slot's item comes back as the same mana object held
        // in the database.
        inventory.RemoveItem(1);
        inventory.AddItem(health, 1, "h");
        inventory.Load();

        Assert.Single(inventory.Container.Items);
        Assert.Same(mana, inventory.Container.Items[0].item);
        Assert.Equal(3, inventory.Container.Items[0].amount);
        Assert.Equal("m", inventory.Container.Items[0].uniqueID);
        Assert.NotNull(inventory.database);
    }

    [Fact]
    public void ChangeMainHandClearsIsEquipedOnTheSlotOfTheItemItReplaces()
    {
        WeaponObject sword = Item<WeaponObject>(0);
        WeaponObject axe = Item<WeaponObject>(1);
        InventoryObject inventory = Inventory(sword, axe);
        inventory.AddItem(sword, 1, "sword");
        inventory.AddItem(axe, 1, "axe");
        EquipmentSystem equipment = ScriptableObject.CreateInstance<EquipmentSystem>();

        // isEquiped is set by hand before each call; the test then checks that replacing the sword
        // with the axe clears it on the sword's slot.
        inventory.Container.Items[0].isEquiped = true;
        equipment.ChangeMainHand(sword, "sword", inventory);
        inventory.Container.Items[1].isEquiped = true;
        equipment.ChangeMainHand(axe, "axe", inventory);

        Assert.False(inventory.Container.Items[0].isEquiped);
        Assert.True(inventory.Container.Items[1].isEquiped);
        Assert.Same(axe, equipment.mainHandItem);
        Assert.Equal("axe", equipment.mainHandUniqueID);
    }
}
