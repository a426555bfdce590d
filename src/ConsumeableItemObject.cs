/*
 * Abstract base for consumable items, adding a consumable sub-type and an animation override.
 */
using UnityEngine;

public abstract class ConsumeableItemObject : ItemObject
{
    public ConsumableType subType;
    public AnimatorOverrideController animation;
}
