/*
 * Runs the NPC conversation and trade screen, using the NPC's lines, answers, sprite, trader flag,
 * items and ID that Start copies from PlayerData. Answer buttons swap the NPC text, and a trader
 * also gets a button that opens the trade panel. In the buy window, clicking an NPC item moves one
 * unit into temporaryItemList, the cart, and clicking a cart item moves one unit back; each move
 * changes the price shown in itemPriceBuy. Update rebuilds the item buttons every frame while the
 * buy window is open. ConfirmBuy pays and hands over the cart, while CancelBuy returns it to the
 * NPC.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class DialogueManager : MonoBehaviour
{
    public Text textBox;

    public Image npcSprite;

    public Button buttonPrefab;
    public GameObject buttonPanel;
    public GameObject dialogueAnswerPanel;

    /// <summary>
    /// NPC lines, indexed by list position: answer buttons pass their npcDialogueID as that index.
    /// </summary>
    private List<DialogueNPC> dialogueOptions;
    private List<DialoguePlayer> playerAnswers;

    private bool isTrader;


    [Header("Trade")]
    public GameObject tradePanel;
    public GameObject tradeButtonsPanel;
    public GameObject buyWindow;
    public GameObject sellWindow;

    public GameObject itemButtonPrefab;
    public List<InventorySlot> playerConsumeableInventory;
    public List<InventorySlot> npcInventory;
    public List<InventorySlot> temporaryItemList;
    public string npcUniqueID;

    [Header("Buy")]
    public Text goldCountBuy;
    public Text itemPriceBuy;

    public GameObject buyNpcItemPanel;
    public GameObject buyPlayerItemPanel;

    public bool buyWindowOpen;


    [Header("Sell")]
    public Text goldCountSell;
    public Text itemPriceSell;

    public GameObject sellNpcItemPanel;
    public GameObject sellPlayerItemPanel;

    public bool sellWindowOpen;




    // Start is called before the first frame update
    public void Start()
    {
        // The answer panel starts visible, and the buy window and trade panel start hidden.
        dialogueAnswerPanel.SetActive(true);
        buyWindow.SetActive(false);
        tradePanel.SetActive(false);



        dialogueOptions = PlayerData.Instance.dialogueOptions;
        playerAnswers = PlayerData.Instance.playerAnswers;
        npcSprite.sprite = PlayerData.Instance.npcSprite;
        isTrader = PlayerData.Instance.isTrader;
        npcInventory = PlayerData.Instance.npcItems;
        npcUniqueID = PlayerData.Instance.npcUniqueID;

        // The first NPC line opens the conversation, so the list must not be empty.
        textBox.text = dialogueOptions[0].text;


        // Runs before the answer loop, so a trader's trade button is the first child of
        // buttonPanel.
        Trader();
        goldCountBuy.text = PlayerData.Instance.Gold.ToString();

        foreach (var playerAnswer in playerAnswers)
        {
            Button newButton = Instantiate(buttonPrefab);
            newButton.transform.SetParent(buttonPanel.transform, false);

            newButton.GetComponent<DialogueButton>().playerDialogueID = playerAnswer.playerDialogueID;
            // A fresh local per loop pass, so each listener keeps its own answer's target line.
            int n = newButton.GetComponent<DialogueButton>().npcDialogueID = playerAnswer.npcDialogueID;
            newButton.GetComponentInChildren<Text>().text = playerAnswer.text;

            newButton.GetComponent<Button>().onClick.AddListener(delegate { PlayerAnswerButton(n); });
        }
    }




    /// <summary>
    /// Checks the NPC list first, then the cart; both calls do nothing while buyWindowOpen is
    /// false.
    /// </summary>
    public void Update()
    {
        UpdateButtonDisplayBuy(false);
        UpdateButtonDisplayBuy(true);
    }

    public void Trader()
    {
        if (isTrader)
        {
            Button newButton = Instantiate(buttonPrefab);
            newButton.transform.SetParent(buttonPanel.transform, false);
            newButton.GetComponentInChildren<Text>().text = "Let's Trade";
            newButton.GetComponent<Button>().onClick.AddListener(OpenTradeButton);
        }
    }

    public void OpenBuyButton()
    {
        tradeButtonsPanel.SetActive(false);
        buyWindow.SetActive(true);
        buyWindowOpen = true;
    }

    public void CancelBuyButton()
    {
        CancelBuy();
        buyWindow.SetActive(false);
        tradeButtonsPanel.SetActive(true);
        buyWindowOpen = false;
    }

    public void ConfirmBuyButton()
    {
        ConfirmBuy();
    }

    public void OpenTradeButton()
    {
        dialogueAnswerPanel.SetActive(false);
        tradePanel.SetActive(true);
        tradeButtonsPanel.SetActive(true);
        textBox.text = "Sure what do you want?";
    }
    /// <summary>
    /// Hides the trade panel and brings back the answer buttons, but leaves the buy window's own
    /// state alone.
    /// </summary>
    public void BackButton()
    {
        tradePanel.SetActive(false);
        dialogueAnswerPanel.SetActive(true);
        textBox.text = "Do you need anything else?";
    }

    public void EndDialogue()
    {
        // Loads the scene at build index 1, the same scene NewGame loads.
        SceneManager.LoadScene(1);
    }

    public void PlayerAnswerButton(int id)
    {
        // Uses id as a list position, not as a search by npcDialogueID: id 2 shows the third
        // entry.
        textBox.text = dialogueOptions[id].text;
    }

    /// <summary>
    /// Links each slot to its item button, so a slot gets only one button and later frames just
    /// update its count.
    /// </summary>
    public Dictionary<InventorySlot, GameObject> BuyDisplayButtonListNpc = new Dictionary<InventorySlot, GameObject>();
    public Dictionary<InventorySlot, GameObject> BuyDisplayButtonListPlayer = new Dictionary<InventorySlot, GameObject>();




    public void UpdateButtonDisplayBuy(bool isforplayerinventory)
    {
        // Runs only while the buy window is open and the chosen list exists.
        if ((isforplayerinventory && buyWindowOpen && temporaryItemList != null) ||
            (!isforplayerinventory && buyWindowOpen && npcInventory != null))
        {
            List<InventorySlot> currentInventory = isforplayerinventory ? temporaryItemList : npcInventory;
            Dictionary<InventorySlot, GameObject> currentButtonList = isforplayerinventory ? BuyDisplayButtonListPlayer : BuyDisplayButtonListNpc;

            foreach (var slot in currentInventory)
            {
                GameObject buttonObj;

                if (currentButtonList.TryGetValue(slot, out buttonObj))
                {
                    // Child 1 of the item button holds the count label, and child 0 holds the
                    // name.
                    buttonObj.transform.GetChild(1).GetComponent<Text>().text = slot.amount.ToString();
                }
                else
                {
                    GameObject targetPanel = isforplayerinventory ? buyPlayerItemPanel : buyNpcItemPanel;

                    GameObject button = Instantiate(itemButtonPrefab);
                    button.transform.SetParent(targetPanel.transform, false);

                    button.transform.GetChild(0).GetComponent<Text>().text = slot.item.itemName;
                    // A new cart button shows "1" at first; the next frame writes the slot's real
                    // amount.
                    button.transform.GetChild(1).GetComponent<Text>().text = isforplayerinventory ? "1" : slot.amount.ToString();
                    // The listener reads slot.amount when it is clicked, so the click handlers see
                    // the amount at that moment, not when the button was made.
                    button.GetComponent<Button>().onClick.AddListener(delegate
                    {
                        if(isforplayerinventory)
                        {
                            ReturnItemButtonClick(slot.item.Id, slot.amount, button);
                        }
                        else
                        {
                            BuyItemButtonClick(slot.item.Id, slot.amount, button);
                        }
                        
                    });

                    button.GetComponent<Button>().image.sprite = slot.item.sprite;
                    button.GetComponent<InventoryItem>().itemID = slot.item.Id;
                    button.GetComponent<InventoryItem>().item = slot.item;

                    if (isforplayerinventory)
                    {
                        BuyDisplayButtonListPlayer.Add(slot, button);
                    }
                    else
                    {
                        BuyDisplayButtonListNpc.Add(slot, button);
                    }
                }
            }
        }
    }




    /// <summary>
    /// Moves one unit of the first NPC slot whose item Id matches into the cart. For example, with
    /// 3 potions the cart gains one, the price goes up by goldValue, and the slot drops to 2. When
    /// the slot has only 1, it is removed and its button destroyed.
    /// </summary>
    public void BuyItemButtonClick(int id, int amount, GameObject button)
    {

        if (amount > 1)
        {
            for (int i = 0; i < npcInventory.Count; i++)
            {
                if (npcInventory[i].item.Id == id)
                {

                    
                    TemporaryItems(npcInventory[i]);


                    npcInventory[i].amount -= 1;
                    return;
                }
            }
        }
        if (amount == 1)
        {
            for (int i = 0; i < npcInventory.Count; i++)
            {
                if (npcInventory[i].item.Id == id)
                {
                   
                    TemporaryItems(npcInventory[i]);
                    npcInventory.Remove(npcInventory[i]);
                    Destroy(button);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Works like BuyItemButtonClick in the other direction: one unit goes back to the NPC, and the
    /// cart slot is removed along with its button when its last unit leaves.
    /// </summary>
    public void ReturnItemButtonClick(int id, int amount, GameObject button)
    {
        if (amount > 1)
        {
            for (int i = 0; i < temporaryItemList.Count; i++)
            {
                if (temporaryItemList[i].item.Id == id)
                {
                    ReturnItem(temporaryItemList[i]);
                    temporaryItemList[i].amount -= 1;
                    return;
                }
            }
        }
        if (amount == 1)
        {
            for (int i = 0; i < temporaryItemList.Count; i++)
            {
                if (temporaryItemList[i].item.Id == id)
                {
                    ReturnItem(temporaryItemList[i]);
                    temporaryItemList.Remove(temporaryItemList[i]);
                    Destroy(button);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Puts one unit back into the first NPC slot with the same Id, or adds a new slot of 1 if
    /// there is none. It also lowers the price shown.
    /// </summary>
    public void ReturnItem(InventorySlot s)
    {
        InventorySlot itemToReturn = new InventorySlot(s.item, 1);
        int itemvalue;

        for (int i = 0; i < npcInventory.Count; i++)
        {
            InventorySlot itemHolder = npcInventory[i];

            if (itemHolder.item.Id == itemToReturn.item.Id)
            {
                itemHolder.amount += 1;
                // The running price lives only in the label text, and text that can't be parsed
                // counts as 0.
                int.TryParse(itemPriceBuy.text, out itemvalue);
                itemvalue -= itemToReturn.item.goldValue;
                itemPriceBuy.text = itemvalue.ToString();
                return;
            }
        }
        npcInventory.Add(itemToReturn);

        int.TryParse(itemPriceBuy.text, out itemvalue);
        itemvalue -= itemToReturn.item.goldValue;
        itemPriceBuy.text = itemvalue.ToString();

        
    }


    /// <summary>
    /// Adds one unit of the item to the cart, adding to a matching slot or starting a new one, and
    /// raises the price by the item's goldValue. For example, a price of 10 plus an item worth 5
    /// gives 15.
    /// </summary>
    public void TemporaryItems(InventorySlot s)
    {
        InventorySlot itemHolder = new InventorySlot(s.item, 1);
        {
            int itemvalue;

            for (int i = 0; i < temporaryItemList.Count; i++)
            {
                InventorySlot tempList = temporaryItemList[i];

                if (tempList.item.Id == itemHolder.item.Id)
                {
                    tempList.amount += 1;

                    int.TryParse(itemPriceBuy.text, out itemvalue);
                    itemvalue += itemHolder.item.goldValue;
                    itemPriceBuy.text = itemvalue.ToString();
                    return;
                }

            }
            temporaryItemList.Add(itemHolder);

            int.TryParse(itemPriceBuy.text, out itemvalue);
            itemvalue += itemHolder.item.goldValue;
            itemPriceBuy.text = itemvalue.ToString();
        }
    }

    /// <summary>
    /// Gives every cart unit back to the NPC and empties the cart. Buttons on the NPC side stay,
    /// and Update refreshes their counts or adds buttons for slots that come back as new ones.
    /// </summary>
    public void CancelBuy()
    {

        List<InventorySlot> matchingItems = new List<InventorySlot>();

        foreach (var tempItem in temporaryItemList)
        {
            foreach (var npcItem in npcInventory)
            {
                if (npcItem.item.Id == tempItem.item.Id)
                {
                    // Adds the whole cart amount at once, so a cart slot of 3 raises the NPC count
                    // by 3.
                    npcItem.amount += tempItem.amount;
                    matchingItems.Add(tempItem);
                }
            }
        }

        // Matched slots are removed after the loops, because removing them while looping over
        // temporaryItemList would break the loop.
        foreach (var matchingItem in matchingItems)
        {
            temporaryItemList.Remove(matchingItem);
        }
        // Fügen Sie die verbleibenden Elemente zur npcInventory hinzu
        foreach (var remainingItem in temporaryItemList)
        {
            npcInventory.Add(remainingItem);
        }

        temporaryItemList.Clear();

        foreach (var button in BuyDisplayButtonListPlayer)
        {
            Destroy(button.Value);
        }
        BuyDisplayButtonListPlayer.Clear();
        matchingItems.Clear();
        // Puts the price label back to 0 so the next cart starts counting from zero.
        itemPriceBuy.text = "0";
    }

    /// <summary>
    /// Compares the price label with the gold label and stops with a message if the player can't
    /// pay, keeping the cart as it is. Otherwise the cart goes to the player's consumable inventory
    /// and the NPC's remaining stock is saved through WorldData under npcUniqueID. Gold goes down
    /// by the price: 100 gold and a price of 30 leaves 70.
    /// </summary>
    public void ConfirmBuy()
    {
        int itemPrice;
        int goldCount;
        int.TryParse(itemPriceBuy.text, out itemPrice);
        int.TryParse(goldCountBuy.text, out goldCount);
        if (itemPrice > goldCount)
        {
            textBox.text = "You dont have enough Gold";
            return;
        }

        foreach (var temp in temporaryItemList)
        {
            PlayerData.Instance.consumeableInventory.AddItem(temp.item, temp.amount, "");
        }
        temporaryItemList.Clear();

        foreach (var button in BuyDisplayButtonListPlayer)
        {
            Destroy(button.Value);
        }
        BuyDisplayButtonListPlayer.Clear();
        itemPriceBuy.text = "0";
        WorldData.Instance.GetObjectData(npcUniqueID).UpdateInventoryData(npcInventory);

        // Adds the tag only once, so buying more than once doesn't add it twice.
        if(!(WorldData.Instance.GetObjectData(npcUniqueID).ContainsTag("inventoryUsed")))
        {
            WorldData.Instance.GetObjectData(npcUniqueID).AddTag("inventoryUsed");
        }
        

       textBox.text = "Thank you for youre purchase ";
        PlayerData.Instance.Gold = (goldCount - itemPrice);
        goldCountBuy.text = PlayerData.Instance.Gold.ToString();
        buyWindow.SetActive(false);
        tradeButtonsPanel.SetActive(true);
        buyWindowOpen = false;
    }

}
