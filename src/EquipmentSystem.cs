/*
 * Holds five equipment slots, each pairing an item asset with the uniqueID of the inventory entry
 * it came from. The Change methods replace a slot's contents; when the slot was occupied they
 * first clear isEquiped on every inventory slot whose uniqueID matches the old ID. They do not set
 * isEquiped on the new item, which the caller must do. The Unequip methods and Clear empty slots
 * without touching any inventory. The getters cast the main-hand or off-hand item to its concrete
 * type to read combat values.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Equipment", menuName = "Inventory System/Equipment")]
public class EquipmentSystem : ScriptableObject
{
    [Header("MainHand")]
    public EquipmentItemObject mainHandItem;
    /// <summary>
    /// Matched against InventorySlot.uniqueID, so two inventory copies of the same item asset can
    /// be told apart.
    /// </summary>
    public string mainHandUniqueID;

    [Header("OffHand")]
    public EquipmentItemObject offHandItem;
    public string offHandUniqueID;

    [Header("Head")]
    public EquipmentItemObject headItem;
    public string headUniqueID;

    [Header("Body")]
    public EquipmentItemObject bodyItem;
    public string bodyUniqueID;

    [Header("Boot")]
    public EquipmentItemObject bootItem;
    public string bootUniqueID;

    /// <summary>
    /// Only the previous item's inventory entry is reset, and only in the inventory passed in. When
    /// the slot is empty both branches make the same assignment and the loop is skipped. Passing
    /// null for item empties the slot and still clears the old entry's flag.
    /// </summary>
    public void ChangeMainHand(EquipmentItemObject item, string uniqueID, InventoryObject inventory)
    {
        if (mainHandItem != null)
        {
            foreach (InventorySlot slot in inventory.Container.Items)
            {
                if (slot.uniqueID == mainHandUniqueID)
                {
                    slot.isEquiped = false;
                }
            }

            mainHandItem = item;
            mainHandUniqueID = uniqueID;
        }
        else
        {
            mainHandItem = item;
            mainHandUniqueID = uniqueID;
        }
    }

    /// <summary>
    /// Same steps as ChangeMainHand, applied to the off-hand slot and its ID.
    /// </summary>
    public void ChangeOffHand(EquipmentItemObject item, string uniqueID, InventoryObject inventory)
    {
        if (offHandItem != null)
        {
            foreach (InventorySlot slot in inventory.Container.Items)
            {
                if (slot.uniqueID == offHandUniqueID)
                {
                    slot.isEquiped = false;
                }
            }

            offHandItem = item;
            offHandUniqueID = uniqueID;
        }
        else
        {
            offHandItem = item;
            offHandUniqueID = uniqueID;
        }
    }

    /// <summary>
    /// Same steps as ChangeMainHand, applied to the head slot and its ID.
    /// </summary>
    public void ChangeHead(EquipmentItemObject item, string uniqueID, InventoryObject inventory)
    {
        if (headItem != null)
        {
            foreach (InventorySlot slot in inventory.Container.Items)
            {
                if (slot.uniqueID == headUniqueID)
                {
                    slot.isEquiped = false;
                }
            }

            headItem = item;
            headUniqueID = uniqueID;
        }
        else
        {
            headItem = item;
            headUniqueID = uniqueID;
        }
    }

    /// <summary>
    /// Same steps as ChangeMainHand, applied to the body slot and its ID.
    /// </summary>
    public void ChangeBody(EquipmentItemObject item, string uniqueID, InventoryObject inventory)
    {
        if (bodyItem != null)
        {
            foreach (InventorySlot slot in inventory.Container.Items)
            {
                if (slot.uniqueID == bodyUniqueID)
                {
                    slot.isEquiped = false;
                }
            }

            bodyItem = item;
            bodyUniqueID = uniqueID;
        }
        else
        {
            bodyItem = item;
            bodyUniqueID = uniqueID;
        }
    }

    /// <summary>
    /// Same steps as ChangeMainHand, applied to the boot slot and its ID.
    /// </summary>
    public void ChangeBoot(EquipmentItemObject item, string uniqueID, InventoryObject inventory)
    {
        if (bootItem != null)
        {
            foreach (InventorySlot slot in inventory.Container.Items)
            {
                if (slot.uniqueID == bootUniqueID)
                {
                    slot.isEquiped = false;
                }
            }

            bootItem = item;
            bootUniqueID = uniqueID;
        }
        else
        {
            bootItem = item;
            bootUniqueID = uniqueID;
        }
    }

    public void UnequipMain()
    {
        // Unlike ChangeMainHand, this leaves the inventory entry's isEquiped flag as it was, so
        // the caller has to reset it.
        mainHandItem = null;
        mainHandUniqueID = null;
    }

    public void UnequipOff()
    {
        offHandItem = null;
        offHandUniqueID = null;
    }

    public void UnequipHead()
    {
        headItem = null;
        headUniqueID = null;
    }

    public void UnequipBody()
    {
        bodyItem = null;
        bodyUniqueID = null;
    }

    public void UnequipBoot()
    {
        bootItem = null;
        bootUniqueID = null;
    }

    public void Clear()
    {
        // PlayerData calls this on application quit, after emptying both inventories.
        mainHandItem = null;
        mainHandUniqueID = null;
        offHandItem = null;
        offHandUniqueID = null;
        headItem = null;
        headUniqueID = null;
        bodyItem = null;
        bodyUniqueID = null;
        bootItem = null;
        bootUniqueID = null;
    }
    
    public Damage GetMainHandDamage()
    {
        // Requires a WeaponObject in the main hand; an empty slot or another item type makes the
        // cast or the field access throw.
        WeaponObject weapon = (WeaponObject)mainHandItem;
        // natureDamage goes in the fifth position, and the fourth and sixth positions are zero
        // because weapons have no fields for them.
        return new Damage(weapon.physicalDamage, weapon.heatDamage, weapon.coldDamage, 0, weapon.natureDamage, 0);
    }

    public int GetMainHandAccuracy()
    {
        // Same precondition as GetMainHandDamage: the main hand must hold a WeaponObject.
        return ((WeaponObject)mainHandItem).accuracy;
    }

    public int GetOffHandArmor()
    {
        // Requires an OffHandObject in the off hand, otherwise the cast or field access throws.
        return ((OffHandObject)offHandItem).armor;
    }
}
