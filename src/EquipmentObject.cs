/*
 * Item categories and equipment kinds; Container matches ItemType names as strings.
 */
using UnityEngine;

public enum ItemType{
    Consumeable,
    Equipment,
}

public enum EquipmentType{
    MainHandOne,
    MainHandTwo,
    OffHand,
    Head,
    Body,
    Boot,
}
