/*
 * Consumable scroll holding a spell asset; Awake sets its type and the Scroll sub-type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Scroll", menuName = "Item/Scroll")]
public class ScrollObject : ConsumeableItemObject
{
    public Spell spellData;

    void Awake()
    {
        type = ItemType.Consumeable;
        subType = ConsumableType.Scroll;
    }
}
