/*
 * Potion consumable asset that restores health and mana and grants exp; Awake sets the Consumeable
 * type and Potion sub-type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Potion", menuName = "Item/Potion")]
public class PotionObject : ConsumeableItemObject
{
    public PotionType potionType;
    public int restoredHealth;
    public int restoredMana;
    public int exp;
    public void Awake()
    {
        type = ItemType.Consumeable;
        subType = ConsumableType.Potion;
    }
}
