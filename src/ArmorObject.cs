/*
 * Armor item asset with armor and three resistance values; Awake marks it as equipment but leaves
 * subType as set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Armor", menuName = "Item/Armor")]
public class ArmorObject : EquipmentItemObject
{
    public int armor;
    public int heatResistance;
    public int coldResistance;
    public int natureResistance;
    public void Awake()
    {
        type = ItemType.Equipment;
    }
}
