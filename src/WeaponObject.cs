/*
 * Weapon asset with four damage values and accuracy, which EquipmentSystem reads for the main
 * hand; Awake sets the equipment type and MainHandOne sub-type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Weapon", menuName = "Item/Weapon")]
public class WeaponObject : EquipmentItemObject
{
    public int physicalDamage;
    public int heatDamage;
    public int coldDamage;
    public int natureDamage;
    public int accuracy;
    public void Awake()
    {
        type = ItemType.Equipment;
        subType = EquipmentType.MainHandOne;
    }
}
