/*
 * A chest-like object whose opened state persists through its UniqueIDData tag "open". Awake
 * fetches that record and the Animator, and Start restores the open pose from the tag.
 * OpenContainer runs once: it animates, hands every slot to the player's inventories, and writes
 * the tag, so a reload shows the container open without granting the items again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stack of an item. The constructor does not set uniqueID, but the value is passed on to the
/// inventory's AddItem.
/// </summary>
[System.Serializable]
public class ContainerSlot{
    public ItemObject item;
    public int amount;
    public string uniqueID;
    public ContainerSlot(ItemObject _item, int _amount){
        item = _item;
        amount = _amount;
    }
}

public class Container : MonoBehaviour
{

    private UniqueIDData objectData;
    public bool isOpen;
    private Animator animator;
    public List<ContainerSlot> Items;

    private void Awake() {
        objectData = WorldData.Instance.GetObjectData(this);
        animator = gameObject.GetComponent<Animator>();
    }

    private void Start() {
        if(objectData.ContainsTag("open")){
            isOpen = true;
            animator.SetBool("isOpen", true);
        }
    }


    // Check if container is closed and then opens it
    public void OpenContainer(){
        
        if(!isOpen){
            isOpen = true;
            animator.SetBool("isOpen", isOpen);
            AddItemsToInventory();

            // Saves the "open" state of this container in the UniqueID Data
            objectData.AddTag("open");
        }    
    }


    // Adds items from container to either the consumable- or the equipment-Inventory
    public void AddItemsToInventory(){
        foreach(ContainerSlot slot in Items){
            
            // Routes by the enum name, so "Consumeable" must match ItemType's spelling. The pop-up
            // is shown for every slot whichever branch runs.
            if(slot.item.type.ToString() == "Consumeable"){
                PlayerData.Instance.consumeableInventory.AddItem(slot.item, slot.amount, slot.uniqueID);
            }else if(slot.item.type.ToString() == "Equipment"){
                PlayerData.Instance.equipmentInventory.AddItem(slot.item, slot.amount, slot.uniqueID);
            }
            WorldUI.Instance.ShowAddedItems(slot.item, slot.amount);
        }
    }
}
