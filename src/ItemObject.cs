/*
 * Base item asset with a database Id, display name, sprite, item type, gold value and a multi-line
 * description.
 */
using UnityEngine;

public class ItemObject : ScriptableObject
{
    public int Id;
    public string itemName;
    public Sprite sprite;
    public ItemType type;
    public int goldValue;    
    [TextArea(15, 20)]
    public string description;
    
}
