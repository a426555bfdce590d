/*
 * Off-hand item asset with armor, three resistances and block chance and value; Awake sets the
 * equipment type and OffHand sub-type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New OffHand", menuName = "Item/OffHand")]
public class OffHandObject : EquipmentItemObject
{
    public int armor;
    public int heatResistance;
    public int coldResistance;
    public int natureResistance;
    public int blockChance;
    public int blockValue;
    public void Awake()
    {
        type = ItemType.Equipment;
        subType = EquipmentType.OffHand;
    }
}
