/*
 * Base type for equippable items, adding an equipment sub-type to ItemObject.
 */
using UnityEngine;

public class EquipmentItemObject : ItemObject
{
    public EquipmentType subType;

}
