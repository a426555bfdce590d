/*
 * Holds an NPC's dialogue and trade items. Awake swaps in the saved item list when the
 * UniqueIDData has the "inventoryUsed" tag. getDialogueOptions hands the dialogue, sprite, trader
 * flag, item list and GUID to PlayerData.
 */
using System.Collections.Generic;
using UnityEngine;


public class NPC : MonoBehaviour
{
    public DialogueOptions dialogueOptions;
    public List<InventorySlot> Items;
    public bool originalInventory = true;
    public UniqueIDData objectData;

    private void Awake() {
        objectData = WorldData.Instance.GetObjectData(this);

        if(objectData.ContainsTag("inventoryUsed")){
            Items = objectData.inventoryData;
        }
    }

    public void getDialogueOptions(){
        PlayerData.Instance.CurrentDialogue(dialogueOptions.NPCDialogues, dialogueOptions.PlayerAnswers);
        PlayerData.Instance.npcSprite = gameObject.GetComponent<SpriteRenderer>().sprite;
        PlayerData.Instance.isTrader = dialogueOptions.isTrader;
        // Assigns the same list object, so changes made through PlayerData show in this NPC's
        // Items.
        PlayerData.Instance.npcItems = Items;
        PlayerData.Instance.npcUniqueID = gameObject.GetComponent<UniqueID>().GUID;
    }

}
