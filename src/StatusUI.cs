/*
 * Drives a Unity status screen with four windows (status, consumable inventory, equipment,
 * spells), all fed from the shared PlayerData.Instance singleton. Awake takes the spell list and
 * the equipment inventory. Start builds one button per consumable slot and one per spell,
 * switching each window on only for the build. Every frame, Update redraws the status text only
 * after the status button has set its static flag. It also adds buttons for new consumable slots,
 * refreshes their counts, draws the five equipped-slot icons and tints equipped items in the open
 * equipment category. Clicks on these buttons write back to PlayerData: potions change health,
 * mana and exp, and equipment buttons call PlayerData's equip and unequip methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StatusUI : MonoBehaviour
{
    /// <summary>
    /// Assigned only in CreateInventoryDisplay, which Start calls. Update and the potion handlers
    /// read it, and Unity runs Start before the first Update, so the order holds.
    /// </summary>
    private InventoryObject potionInventory;
    /// <summary>
    /// Set in Awake and set again each time a category panel is built, so the tinting pass in
    /// Update always has an inventory to walk.
    /// </summary>
    private InventoryObject equipmentInventory;

    /// <summary>
    /// The stat fields below are a snapshot that StatusUIDisplay fills only on the frame after the
    /// status button. Between presses they and the text built from them keep their old values.
    /// </summary>
    [Header("Player Stats")]
    private int currentLevel;
    private int currentExp;
    private int maxExp;
    private int currentHealth;
    private int maxHealth;
    private int currentMana;
    private int maxMana;
    private int armor;
    private int heatRes;
    private int coldRes;
    private int natureRes;
    private int blockChance;
    private int blockValue;
    private int evasionChance;
    private int weaponPhysicalDamage;
    private int weaponHeatDamage;
    private int weaponColdDamage;
    private int weaponNatureDamage;
    private int weaponAccuracy;
    /// <summary>
    /// One-shot flag: StatusButton sets it, and StatusUIDisplay reads and clears it on the next
    /// Update. Because it is static, other scripts can set it without holding a reference to this
    /// component.
    /// </summary>
    public static bool statusButtonClicked;

    /// <summary>
    /// Consumed by Update, which activates the inventory window and clears the flag in the same
    /// frame.
    /// </summary>
    public static bool inventoryButtonClicked;
    /// <summary>
    /// Update activates the equipment window and clears this flag whenever it is true.
    /// </summary>
    public static bool equipmentButtonClicked;

    /// <summary>
    /// The window handlers further down deactivate three of these and activate one, so a single
    /// window shows after any of those buttons.
    /// </summary>
    [Header("Windows")]
    public GameObject statusWindow, inventoryWindow, equipmentWindow, magicWindow;

    /// <summary>
    /// The ScrollRect on scroll has its content pointed at whichever category panel was opened
    /// last.
    /// </summary>
    [Header("Equipment")]
    public GameObject scroll, equipmentPanel;
    /// <summary>
    /// One panel per equipment category. Each holds that category's item buttons, and the category
    /// button handlers leave exactly one of them active.
    /// </summary>
    public GameObject mainHandSlotPanel, offHandSlotPanel, headSlotPanel, bodySlotPanel, bootSlotPanel;
    /// <summary>
    /// Read by index: child 0 must carry an Image for the item sprite and child 1 a Text for its
    /// name. The root needs Button, Image and InventoryItem components.
    /// </summary>
    public GameObject equipmentPrefab;
    /// <summary>
    /// These objects' names are matched as strings in EquipItem and UnequipItem, so renaming one in
    /// the scene stops that slot from equipping. Child 0 must be an Image that shows the equipped
    /// sprite.
    /// </summary>
    public GameObject mainHandSlot, offHandSlot, headSlot, bodySlot, bootSlot;

    [Header("Potion Inventory")]
    public GameObject itemButtonPrefab;
    public GameObject panelToAttachButtonsTo;

    /// <summary>
    /// Each of these objects must carry a Text component, which StatusUIDisplay fetches with
    /// GetComponent on every refresh.
    /// </summary>
    [Header("UI")]
    public GameObject levelUI;
    public GameObject expUI, healthUI, manaUI, armorUI, heatResUI, coldResUI, natureResUI, blockChanceUI, blockValueUI, evasionChanceUI, physicalDamageUI, heatDamageUI, coldDamageUI, natureDamageUI, accuracyUI;
    /// <summary>
    /// Maps each consumable slot to its button. A slot already present as a key is never given a
    /// second button, and the amount text of its button is rewritten every frame instead.
    /// </summary>
    public Dictionary<InventorySlot, GameObject> inventoryButtonList = new Dictionary<InventorySlot, GameObject>();
    /// <summary>
    /// The five category maps play the same role for equipment. Reopening a category therefore only
    /// adds buttons for slots that were not listed before.
    /// </summary>
    public Dictionary<InventorySlot, GameObject> mainHandSlotButtonList = new Dictionary<InventorySlot, GameObject>();
    public Dictionary<InventorySlot, GameObject> offHandSlotButtonList = new Dictionary<InventorySlot, GameObject>();
    public Dictionary<InventorySlot, GameObject> headSlotButtonList = new Dictionary<InventorySlot, GameObject>();
    public Dictionary<InventorySlot, GameObject> bodySlotButtonList = new Dictionary<InventorySlot, GameObject>();
    public Dictionary<InventorySlot, GameObject> bootSlotButtonList = new Dictionary<InventorySlot, GameObject>();

    [Header("Spells")]
    public List<Spell> spellList;
    public GameObject spellButtonPrefab;
    public GameObject spellButtonPanel;
    /// <summary>
    /// Must carry an Animator; SpellButtonClick swaps its controller to the clicked spell's
    /// animation.
    /// </summary>
    public GameObject spellSprite;
    /// <summary>
    /// Show the details of the spell clicked most recently.
    /// </summary>
    public Text spellName, spellManaCost, spellTarget;
    /// <summary>
    /// Receives every spell button CreateSpellDisplay creates.
    /// </summary>
    List<GameObject> spellButtonList = new List<GameObject>();

    private void Awake()
    {
        // The spell list and the equipment inventory are taken in Awake so they are ready when
        // Start builds the spell buttons and when Update recolours an open category panel.
        spellList = PlayerData.Instance.spellList;
        equipmentInventory = PlayerData.Instance.equipmentInventory;
    }

    private void Start()
    {
        // Runs first because it assigns potionInventory, which every later Update call reads.
        CreateInventoryDisplay();
        CreateSpellDisplay();
    }

    private void Update()
    {
        // Does work only on frames where statusButtonClicked is set.
        StatusUIDisplay();

        // A flag set elsewhere opens its window one frame late, and clearing it keeps the branch
        // from firing again.
        if (inventoryButtonClicked)
        {
            inventoryWindow.SetActive(true);
            inventoryButtonClicked = false;
        }

        if (equipmentButtonClicked)
        {
            equipmentWindow.SetActive(true);
            equipmentButtonClicked = false;
        }

        // These run every frame whether or not their window is visible: new-slot buttons and
        // counts, then equipped-slot icons, then equipped tints for the open category.
        UpdateInventoryDisplay();
        EquipmentSlotDisplayUpdate();
        UpdateInventoryDisplayEquipment();
    }

    private void StatusUIDisplay()
    {
        // The stats are read once per press and are not live; a potion drunk while the status
        // window is open is not shown until the status button is pressed again.
        if (statusButtonClicked)
        {
            statusWindow.SetActive(true);

            currentLevel = PlayerData.Instance.CurrentLevel;
            currentExp = PlayerData.Instance.CurrentExp;
            maxExp = PlayerData.Instance.MaxExp;
            currentHealth = PlayerData.Instance.playerCurrentHealth;
            maxHealth = PlayerData.Instance.playerMaxHealth;
            currentMana = PlayerData.Instance.CurrentMana;
            maxMana = PlayerData.Instance.MaxMana;
            evasionChance = PlayerData.Instance.Evasion;

            // Must come before the text assignments, because these two methods reset and refill
            // the armor, resistance, block and weapon fields that the texts print.
            GetResistance();
            GetDamage();

            levelUI.GetComponent<Text>().text = "Level: " + currentLevel;
            expUI.GetComponent<Text>().text = "Exp: " + currentExp + " / " + maxExp;
            healthUI.GetComponent<Text>().text = "Health: " + currentHealth + " / " + maxHealth;
            manaUI.GetComponent<Text>().text = "Mana: " + currentMana + " / " + maxMana;
            armorUI.GetComponent<Text>().text = "Armor: " + armor;
            heatResUI.GetComponent<Text>().text = "Heat Resistance: " + heatRes;
            coldResUI.GetComponent<Text>().text = "Cold Resistance: " + coldRes;
            natureResUI.GetComponent<Text>().text = "Nature Resistance: " + natureRes;
            blockChanceUI.GetComponent<Text>().text = "Block Chance: " + blockChance;
            blockValueUI.GetComponent<Text>().text = "Block Value: " + blockValue;
            evasionChanceUI.GetComponent<Text>().text = "Evasion Chance " + evasionChance;
            physicalDamageUI.GetComponent<Text>().text = "Physical Damage: " + weaponPhysicalDamage;
            heatDamageUI.GetComponent<Text>().text = "Heat Damage: " + weaponHeatDamage;
            coldDamageUI.GetComponent<Text>().text = "Cold Damage: " + weaponColdDamage;
            natureDamageUI.GetComponent<Text>().text = "Nature Damage: " + weaponNatureDamage;
            accuracyUI.GetComponent<Text>().text = "Accuracy : " + weaponAccuracy;
            // Cleared last so the snapshot is taken exactly once per press.
            statusButtonClicked = false;
        }
    }

    /// <summary>
    /// Walks every consumable slot and acts on each slot whose ID equals the itemID stored on the
    /// clicked button. Each slot's item is cast to ConsumeableItemObject, so an item of any other
    /// type in this inventory throws InvalidCastException.
    /// </summary>
    private void ItemButtonOnClick(String name, int amount, GameObject button)
    {
        for (int i = 0; i < potionInventory.Container.Items.Count; i++)
        {
            InventorySlot slot = potionInventory.Container.Items[i];
            ConsumeableItemObject item = (ConsumeableItemObject)slot.item;
            int key = slot.ID;

            // If several slots share this ID, each match is handled in turn.
            if (key == button.GetComponent<InventoryItem>().itemID)
            {
                // GetType is compared for equality, so only an exact ScrollObject takes this
                // branch and only logs. Anything else whose type renders as "Consumeable" is used
                // as a potion.
                if (item.GetType() == typeof(ScrollObject))
                {
                    Debug.Log("Scroll Test");
                }
                else
                    if (item.type.ToString() == "Consumeable")
                {
                    UsePotion(button, key);
                }
            }
        }
    }

    /// <summary>
    /// Looks the item up in the database by id and casts it to PotionObject, which throws if the
    /// entry is another type. It adds the potion's health, mana and exp to PlayerData, then removes
    /// one item from the inventory.
    /// </summary>
    private void UsePotion(GameObject button, int id)
    {
        PotionObject item = (PotionObject)potionInventory.database.Items[id];
        int h = item.restoredHealth;
        int m = item.restoredMana;
        int e = item.exp;

        Debug.Log("Übergebene id :" + id);

        PlayerData.Instance.playerCurrentHealth = PlayerData.Instance.playerCurrentHealth + h;
        // Health is clamped to the maximum. Example: 80 current, 100 max and a potion restoring 30
        // gives 110, and Math.Min brings it back to 100.
        PlayerData.Instance.playerCurrentHealth = Math.Min(PlayerData.Instance.playerMaxHealth, PlayerData.Instance.playerCurrentHealth);

        // Mana goes through the same clamp, written as an if. With 45 of 50 mana and 20 restored,
        // 65 is cut to 50.
        PlayerData.Instance.CurrentMana = PlayerData.Instance.CurrentMana + m;
        if (PlayerData.Instance.CurrentMana > PlayerData.Instance.MaxMana)
        {
            PlayerData.Instance.CurrentMana = PlayerData.Instance.MaxMana;
        }
        // Exp is added without a cap, and no level check happens here.
        PlayerData.Instance.CurrentExp = PlayerData.Instance.CurrentExp + e;

        // The button is destroyed only when RemoveItem returns 0. On any other result it stays,
        // and UpdateInventoryDisplay rewrites its amount text on the next frame.
        if (potionInventory.RemoveItem(id) == 0)
        {
            Destroy(button);
        }
    }

    /// <summary>
    /// Called every frame. Slots that already have a button get their amount text refreshed. A slot
    /// added since the last frame gets a new button, built the same way as in
    /// CreateInventoryDisplay and registered in inventoryButtonList.
    /// </summary>
    public void UpdateInventoryDisplay()
    {
        for (int i = 0; i < potionInventory.Container.Items.Count; i++)
        {
            InventorySlot slot = potionInventory.Container.Items[i];

            if (inventoryButtonList.ContainsKey(slot))
            {
                inventoryButtonList[slot].transform.GetChild(1).GetComponent<Text>().text = slot.amount.ToString();
            }
            else
            {
                GameObject button = Instantiate(itemButtonPrefab);
                button.transform.SetParent(panelToAttachButtonsTo.transform, false);

                button.transform.GetChild(0).GetComponent<Text>().text = slot.item.itemName;
                button.transform.GetChild(1).GetComponent<Text>().text = slot.amount.ToString();
                // slot and button are declared inside the loop, so each listener captures its own
                // pair. The lambda reads slot.item.name and slot.amount when the click happens,
                // not when the button is created.
                button.GetComponent<Button>().onClick.AddListener(() => { ItemButtonOnClick(slot.item.name, slot.amount, button); });

                // The sprite comes from the database entry for the item's Id, not from the slot's
                // item object.
                button.GetComponent<Button>().image.sprite
                    = potionInventory.database.GetItem[slot.item.Id].sprite;

                // ItemButtonOnClick uses this ID to find the matching slot again.
                button.GetComponent<InventoryItem>().itemID = slot.item.Id;

                inventoryButtonList.Add(slot, button);
            }
        }
    }

    /// <summary>
    /// Builds the initial consumable buttons with the inventory window switched on, then always
    /// leaves the window off, whatever its state was before. Calling it a second time throws on the
    /// first Add, because Dictionary.Add rejects keys that are already present.
    /// </summary>
    public void CreateInventoryDisplay()
    {
        // The first assignment of potionInventory; it must happen before any Update call reads it.
        potionInventory = PlayerData.Instance.consumeableInventory;

        inventoryWindow.SetActive(true);

        foreach (InventorySlot slot in potionInventory.Container.Items)
        {

            GameObject button = Instantiate(itemButtonPrefab);
            button.transform.SetParent(panelToAttachButtonsTo.transform, false);

            button.transform.GetChild(0).GetComponent<Text>().text = slot.item.itemName;
            button.transform.GetChild(1).GetComponent<Text>().text = slot.amount.ToString();
            button.GetComponent<Button>().onClick.AddListener(() => { ItemButtonOnClick(slot.item.name, slot.amount, button); });

            button.GetComponent<Button>().image.sprite
                = potionInventory.database.GetItem[slot.item.Id].sprite;

            button.GetComponent<InventoryItem>().itemID = slot.item.Id;
            inventoryButtonList.Add(slot, button);
        }

        inventoryWindow.SetActive(false);
    }

    /// <summary>
    /// Points the scroll view at the chosen category panel, then walks the equipment inventory.
    /// Every item is cast to EquipmentItemObject, so a non-equipment item throws. For slots of the
    /// matching subType that are not yet in that category's map, it creates and registers a button.
    /// An unknown type string matches no case and leaves everything unchanged.
    /// </summary>
    public void CreateInventoryDisplayEquipment(String type)
    {
        equipmentInventory = PlayerData.Instance.equipmentInventory;

        switch (type)
        {
            case "MainHand":
                scroll.GetComponent<ScrollRect>().content = mainHandSlotPanel.GetComponent<RectTransform>();

                foreach (InventorySlot item in equipmentInventory.Container.Items)
                {
                    EquipmentItemObject EI = (EquipmentItemObject)item.item;
                    // Both MainHandOne and MainHandTwo items are listed under the main-hand slot.
                    if (EI.subType.ToString() == "MainHandOne" || (EI.subType.ToString() == "MainHandTwo"))
                    {
                        if (!mainHandSlotButtonList.ContainsKey(item))
                        {
                            GameObject button = Instantiate(equipmentPrefab);
                            button.transform.SetParent(mainHandSlotPanel.transform, false);
                            button.transform.position = button.GetComponentInParent<Transform>().position;
                            button.transform.GetChild(0).GetComponent<Image>().sprite
                                = equipmentInventory.database.GetItem[item.item.Id].sprite;
                            button.transform.GetChild(1).GetComponent<Text>().text = item.item.itemName;
                            button.GetComponent<InventoryItem>().itemID = item.item.Id;
                            // The uniqueID lets EquipmentButtonOnClick tell apart two copies that
                            // share one item ID.
                            button.GetComponent<InventoryItem>().item = item.item;
                            button.GetComponent<InventoryItem>().uniqueID = item.uniqueID;
                            // The listener is bound to a fixed slot object, and that object's name
                            // later chooses which PlayerData equip or unequip method runs.
                            button.GetComponent<Button>().onClick.AddListener(() => { EquipmentButtonOnClick(button, mainHandSlot); });
                            mainHandSlotButtonList.Add(item, button);

                        }
                    }
                }
                break;

            case "OffHand":
                scroll.GetComponent<ScrollRect>().content = offHandSlotPanel.GetComponent<RectTransform>();
                foreach (InventorySlot item in equipmentInventory.Container.Items)
                {
                    EquipmentItemObject EI = (EquipmentItemObject)item.item;
                    // Only the OffHand subType is listed in this category.
                    if (EI.subType.ToString() == "OffHand")
                    {
                        if (!offHandSlotButtonList.ContainsKey(item))
                        {
                            GameObject button = Instantiate(equipmentPrefab);
                            button.transform.SetParent(offHandSlotPanel.transform, false);
                            button.transform.position = button.GetComponentInParent<Transform>().position;
                            button.transform.GetChild(0).GetComponent<Image>().sprite
                                = equipmentInventory.database.GetItem[item.item.Id].sprite;
                            button.transform.GetChild(1).GetComponent<Text>().text = item.item.itemName;
                            button.GetComponent<InventoryItem>().itemID = item.item.Id;
                            button.GetComponent<InventoryItem>().item = item.item;
                            button.GetComponent<InventoryItem>().uniqueID = item.uniqueID;
                            button.GetComponent<Button>().onClick.AddListener(() => { EquipmentButtonOnClick(button, offHandSlot); });
                            offHandSlotButtonList.Add(item, button);
                        }
                    }
                }
                break;

            case "Head":
                scroll.GetComponent<ScrollRect>().content = headSlotPanel.GetComponent<RectTransform>();
                foreach (InventorySlot item in equipmentInventory.Container.Items)
                {
                    EquipmentItemObject EI = (EquipmentItemObject)item.item;

                    if (EI.subType.ToString() == "Head")
                    {
                        if (!headSlotButtonList.ContainsKey(item))
                        {
                            GameObject button = Instantiate(equipmentPrefab);
                            button.transform.SetParent(headSlotPanel.transform, false);
                            button.transform.position = button.GetComponentInParent<Transform>().position;
                            button.transform.GetChild(0).GetComponent<Image>().sprite
                                = equipmentInventory.database.GetItem[item.item.Id].sprite;
                            button.transform.GetChild(1).GetComponent<Text>().text = item.item.itemName;
                            button.GetComponent<InventoryItem>().itemID = item.item.Id;
                            button.GetComponent<InventoryItem>().item = item.item;
                            button.GetComponent<InventoryItem>().uniqueID = item.uniqueID;
                            button.GetComponent<Button>().onClick.AddListener(() => { EquipmentButtonOnClick(button, headSlot); });
                            headSlotButtonList.Add(item, button);
                        }
                    }
                }
                break;

            case "Body":
                scroll.GetComponent<ScrollRect>().content = bodySlotPanel.GetComponent<RectTransform>();
                foreach (InventorySlot item in equipmentInventory.Container.Items)
                {
                    EquipmentItemObject EI = (EquipmentItemObject)item.item;

                    if (EI.subType.ToString() == "Body")
                    {
                        if (!bodySlotButtonList.ContainsKey(item))
                        {
                            GameObject button = Instantiate(equipmentPrefab);
                            button.transform.SetParent(bodySlotPanel.transform, false);
                            button.transform.position = button.GetComponentInParent<Transform>().position;
                            button.transform.GetChild(0).GetComponent<Image>().sprite
                                = equipmentInventory.database.GetItem[item.item.Id].sprite;
                            button.transform.GetChild(1).GetComponent<Text>().text = item.item.itemName;
                            button.GetComponent<InventoryItem>().itemID = item.item.Id;
                            button.GetComponent<InventoryItem>().item = item.item;
                            button.GetComponent<InventoryItem>().uniqueID = item.uniqueID;
                            button.GetComponent<Button>().onClick.AddListener(() => { EquipmentButtonOnClick(button, bodySlot); });
                            bodySlotButtonList.Add(item, button);
                        }
                    }
                }
                break;

            case "Boot":
                scroll.GetComponent<ScrollRect>().content = bootSlotPanel.GetComponent<RectTransform>();
                foreach (InventorySlot item in equipmentInventory.Container.Items)
                {
                    EquipmentItemObject EI = (EquipmentItemObject)item.item;

                    if (EI.subType.ToString() == "Boot")
                    {
                        if (!bootSlotButtonList.ContainsKey(item))
                        {

                            GameObject button = Instantiate(equipmentPrefab);
                            button.transform.SetParent(bootSlotPanel.transform, false);
                            button.transform.position = button.GetComponentInParent<Transform>().position;
                            button.transform.GetChild(0).GetComponent<Image>().sprite
                                = equipmentInventory.database.GetItem[item.item.Id].sprite;
                            button.transform.GetChild(1).GetComponent<Text>().text = item.item.itemName;
                            button.GetComponent<InventoryItem>().itemID = item.item.Id;
                            button.GetComponent<InventoryItem>().item = item.item;
                            button.GetComponent<InventoryItem>().uniqueID = item.uniqueID;
                            button.GetComponent<Button>().onClick.AddListener(() => { EquipmentButtonOnClick(button, bootSlot); });
                            bootSlotButtonList.Add(item, button);
                        }
                    }
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Tints only the first active panel in this order: main hand, off hand, head, body, boot.
    /// Listed buttons are red when their slot is marked equipped and white otherwise. Slots without
    /// a button in that panel's map are skipped.
    /// </summary>
    public void UpdateInventoryDisplayEquipment()
    {
        if (mainHandSlotPanel.activeSelf)
        {
            for (int i = 0; i < equipmentInventory.Container.Items.Count; i++)
            {
                InventorySlot slot = equipmentInventory.Container.Items[i];

                if (mainHandSlotButtonList.ContainsKey(slot))
                {
                    if (slot.isEquiped)
                    {
                        mainHandSlotButtonList[slot].GetComponent<Image>().color = Color.red;
                    }
                    else
                    {
                        mainHandSlotButtonList[slot].GetComponent<Image>().color = Color.white;
                    }
                }
            }
        }
        else if (offHandSlotPanel.activeSelf)
        {
            for (int i = 0; i < equipmentInventory.Container.Items.Count; i++)
            {
                InventorySlot slot = equipmentInventory.Container.Items[i];

                if (offHandSlotButtonList.ContainsKey(slot))
                {
                    if (slot.isEquiped)
                    {
                        offHandSlotButtonList[slot].GetComponent<Image>().color = Color.red;
                    }
                    else
                    {
                        offHandSlotButtonList[slot].GetComponent<Image>().color = Color.white;
                    }
                }
            }
        }
        else if (headSlotPanel.activeSelf)
        {
            for (int i = 0; i < equipmentInventory.Container.Items.Count; i++)
            {
                InventorySlot slot = equipmentInventory.Container.Items[i];

                if (headSlotButtonList.ContainsKey(slot))
                {
                    if (slot.isEquiped)
                    {
                        headSlotButtonList[slot].GetComponent<Image>().color = Color.red;
                    }
                    else
                    {
                        headSlotButtonList[slot].GetComponent<Image>().color = Color.white;
                    }
                }
            }
        }
        else if (bodySlotPanel.activeSelf)
        {
            for (int i = 0; i < equipmentInventory.Container.Items.Count; i++)
            {
                InventorySlot slot = equipmentInventory.Container.Items[i];

                if (bodySlotButtonList.ContainsKey(slot))
                {
                    if (slot.isEquiped)
                    {
                        bodySlotButtonList[slot].GetComponent<Image>().color = Color.red;
                    }
                    else
                    {
                        bodySlotButtonList[slot].GetComponent<Image>().color = Color.white;
                    }
                }
            }
        }
        else if (bootSlotPanel.activeSelf)
        {
            for (int i = 0; i < equipmentInventory.Container.Items.Count; i++)
            {
                InventorySlot slot = equipmentInventory.Container.Items[i];

                if (bootSlotButtonList.ContainsKey(slot))
                {
                    if (slot.isEquiped)
                    {
                        bootSlotButtonList[slot].GetComponent<Image>().color = Color.red;
                    }
                    else
                    {
                        bootSlotButtonList[slot].GetComponent<Image>().color = Color.white;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refreshes each of the five slot icons. An equipped item sets the sprite and full alpha. An
    /// empty slot only drops alpha to 0.5, so the sprite last assigned stays visible at half
    /// opacity. Only the alpha channel of the colour is changed.
    /// </summary>
    public void EquipmentSlotDisplayUpdate()
    {
        if (PlayerData.Instance.playerEquipment.mainHandItem != null)
        {
            mainHandSlot.transform.GetChild(0).GetComponent<Image>().sprite = PlayerData.Instance.playerEquipment.mainHandItem.sprite;
            Color tempColor = mainHandSlot.transform.GetChild(0).GetComponent<Image>().color;
            tempColor.a = 1f;
            mainHandSlot.transform.GetChild(0).GetComponent<Image>().color = tempColor;
        }
        else
        {
            Color tempColor = mainHandSlot.transform.GetChild(0).GetComponent<Image>().color;
            tempColor.a = 0.5f;
            mainHandSlot.transform.GetChild(0).GetComponent<Image>().color = tempColor;
        }

        if (PlayerData.Instance.playerEquipment.offHandItem != null)
        {
            offHandSlot.transform.GetChild(0).GetComponent<Image>().sprite = PlayerData.Instance.playerEquipment.offHandItem.sprite;
            Color tempColor = offHandSlot.transform.GetChild(0).GetComponent<Image>().color;
            tempColor.a = 1f;
            offHandSlot.transform.GetChild(0).GetComponent<Image>().color = tempColor;
        }
        else
        {
            Color tempColor = offHandSlot.transform.GetChild(0).GetComponent<Image>().color;
            tempColor.a = 0.5f;
            offHandSlot.transform.GetChild(0).GetComponent<Image>().color = tempColor;
        }

        if (PlayerData.Instance.playerEquipment.headItem != null)
        {
            headSlot.transform.GetChild(0).GetComponent<Image>().sprite = PlayerData.Instance.playerEquipment.headItem.sprite;
            Color tempColor = headSlot.transform.GetChild(0).GetComponent<Image>().color;
            tempColor.a = 1f;
            headSlot.transform.GetChild(0).GetComponent<Image>().color = tempColor;
        }
        else
        {
            Color tempColor = headSlot.transform.GetChild(0).GetComponent<Image>().color;
            tempColor.a = 0.5f;
            headSlot.transform.GetChild(0).GetComponent<Image>().color = tempColor;
        }

        if (PlayerData.Instance.playerEquipment.bodyItem != null)
        {
            bodySlot.transform.GetChild(0).GetComponent<Image>().sprite = PlayerData.Instance.playerEquipment.bodyItem.sprite;
            Color tempColor = bodySlot.transform.GetChild(0).GetComponent<Image>().color;
            tempColor.a = 1f;
            bodySlot.transform.GetChild(0).GetComponent<Image>().color = tempColor;
        }
        else
        {
            Color tempColor = bodySlot.transform.GetChild(0).GetComponent<Image>().color;
            tempColor.a = 0.5f;
            bodySlot.transform.GetChild(0).GetComponent<Image>().color = tempColor;
        }

        if (PlayerData.Instance.playerEquipment.bootItem != null)
        {
            bootSlot.transform.GetChild(0).GetComponent<Image>().sprite = PlayerData.Instance.playerEquipment.bootItem.sprite;
            Color tempColor = bootSlot.transform.GetChild(0).GetComponent<Image>().color;
            tempColor.a = 1f;
            bootSlot.transform.GetChild(0).GetComponent<Image>().color = tempColor;
        }
        else
        {
            Color tempColor = bootSlot.transform.GetChild(0).GetComponent<Image>().color;
            tempColor.a = 0.5f;
            bootSlot.transform.GetChild(0).GetComponent<Image>().color = tempColor;
        }
    }

    /// <summary>
    /// Searches the equipment inventory for the slot whose uniqueID matches the button. It flips
    /// that slot's isEquiped flag first, then calls UnequipItem or EquipItem for the slot object
    /// bound to the button.
    /// </summary>
    public void EquipmentButtonOnClick(GameObject button, GameObject slot)
    {
        foreach (InventorySlot item in equipmentInventory.Container.Items)
        {
            String id = item.uniqueID;
            // Sits inside the loop, so it logs once for every slot scanned, not once per click.
            Debug.Log("Onclick");

            if (id == button.GetComponent<InventoryItem>().uniqueID)
            {
                if (item.isEquiped)
                {
                    item.isEquiped = false;
                    UnequipItem(slot);
                }
                else
                {
                    item.isEquiped = true;

                    // The item passed on comes from the button's InventoryItem, set when the
                    // button was created, not from the matched slot.
                    EquipItem((EquipmentItemObject)button.GetComponent<InventoryItem>().item, id, slot);
                }
            }
        }
    }

    /// <summary>
    /// Maps the slot object's name to the matching PlayerData unequip call. A name outside these
    /// five does nothing, although the caller has already set isEquiped to false.
    /// </summary>
    public void UnequipItem(GameObject slot)
    {
        String slotName = slot.name;

        switch (slotName)
        {
            case "EquipmentSlotMainHand":
                PlayerData.Instance.playerEquipment.UnequipMain();
                break;

            case "EquipmentSlotOffHand":
                PlayerData.Instance.playerEquipment.UnequipOff();
                break;

            case "EquipmentSlotHead":
                PlayerData.Instance.playerEquipment.UnequipHead();
                break;

            case "EquipmentSlotBody":
                PlayerData.Instance.playerEquipment.UnequipBody();
                break;

            case "EquipmentSlotBoot":
                PlayerData.Instance.playerEquipment.UnequipBoot();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Maps the slot object's name to PlayerData's change method and hands it the item, its
    /// uniqueID and the equipment inventory. A name outside these five does nothing, although the
    /// caller has already set isEquiped to true.
    /// </summary>
    public void EquipItem(EquipmentItemObject item, String uniqueID, GameObject slot)
    {
        String slotName = slot.name;

        switch (slotName)
        {
            case "EquipmentSlotMainHand":
                PlayerData.Instance.playerEquipment.ChangeMainHand(item, uniqueID, equipmentInventory);
                break;

            case "EquipmentSlotOffHand":
                PlayerData.Instance.playerEquipment.ChangeOffHand(item, uniqueID, equipmentInventory);
                break;

            case "EquipmentSlotHead":
                PlayerData.Instance.playerEquipment.ChangeHead(item, uniqueID, equipmentInventory);
                break;

            case "EquipmentSlotBody":
                PlayerData.Instance.playerEquipment.ChangeBody(item, uniqueID, equipmentInventory);
                break;

            case "EquipmentSlotBoot":
                PlayerData.Instance.playerEquipment.ChangeBoot(item, uniqueID, equipmentInventory);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Resets armor, resistances and block, then sums armor and resistances over the off hand,
    /// head, body and boot items. Block chance and value are assigned from the off hand, not added.
    /// Example: off hand armor 5, head 3, body 10 and no boots gives 18. The main hand adds nothing
    /// here.
    /// </summary>
    public void GetResistance()
    {
        armor = 0;
        heatRes = 0;
        coldRes = 0;
        natureRes = 0;
        blockChance = 0;
        blockValue = 0;

        if (PlayerData.Instance.playerEquipment.offHandItem != null)
        {
            // The off hand must be an OffHandObject, and head, body and boot items must be
            // ArmorObject, or the cast throws InvalidCastException.
            OffHandObject offHand = (OffHandObject)PlayerData.Instance.playerEquipment.offHandItem;

            armor = armor + offHand.armor;
            heatRes = heatRes + offHand.heatResistance;
            coldRes = coldRes + offHand.coldResistance;
            natureRes = natureRes + offHand.natureResistance;
            blockChance = offHand.blockChance;
            blockValue = offHand.blockValue;
        }

        if (PlayerData.Instance.playerEquipment.headItem != null)
        {
            ArmorObject head = (ArmorObject)PlayerData.Instance.playerEquipment.headItem;

            armor = armor + head.armor;
            heatRes = heatRes + head.heatResistance;
            coldRes = coldRes + head.coldResistance;
            natureRes = natureRes + head.natureResistance;
        }

        if (PlayerData.Instance.playerEquipment.bodyItem != null)
        {
            ArmorObject body = (ArmorObject)PlayerData.Instance.playerEquipment.bodyItem;

            armor = armor + body.armor;
            heatRes = heatRes + body.heatResistance;
            coldRes = coldRes + body.coldResistance;
            natureRes = natureRes + body.natureResistance;
        }

        if (PlayerData.Instance.playerEquipment.bootItem != null)
        {
            ArmorObject boot = (ArmorObject)PlayerData.Instance.playerEquipment.bootItem;

            armor = armor + boot.armor;
            heatRes = heatRes + boot.heatResistance;
            coldRes = coldRes + boot.coldResistance;
            natureRes = natureRes + boot.natureResistance;
        }
    }

    /// <summary>
    /// Copies all five weapon values straight from the main-hand item, which must be a
    /// WeaponObject.
    /// </summary>
    private void GetDamage()
    {
        weaponPhysicalDamage = 0;
        weaponHeatDamage = 0;
        weaponColdDamage = 0;
        weaponNatureDamage = 0;
        weaponAccuracy = 0;

        if (PlayerData.Instance.playerEquipment.mainHandItem != null)
        {
            WeaponObject mainHand = (WeaponObject)PlayerData.Instance.playerEquipment.mainHandItem;

            weaponPhysicalDamage = mainHand.physicalDamage;
            weaponHeatDamage = mainHand.heatDamage;
            weaponColdDamage = mainHand.coldDamage;
            weaponNatureDamage = mainHand.natureDamage;
            weaponAccuracy = mainHand.accuracy;
        }
        else
        {
            // With no main-hand item, physical damage is 1 and accuracy is 90. Heat, cold and
            // nature damage stay at the 0 set above.
            weaponPhysicalDamage = 1;
            weaponAccuracy = 90;
        }
    }

    /// <summary>
    /// Clears only the isEquiped flags. The items PlayerData holds as equipped are untouched, so
    /// the slot icons and stats still show them.
    /// </summary>
    public void ClearEquipment()
    {
        foreach (InventorySlot slot in equipmentInventory.Container.Items)
        {
            slot.isEquiped = false;
        }
    }

    public void BackButton()
    {
        // Loads the scene at build index 1 from the build settings.
        SceneManager.LoadScene(1);
    }

    public void InventoryButton()
    {
        statusWindow.SetActive(false);
        equipmentWindow.SetActive(false);
        magicWindow.SetActive(false);
        inventoryWindow.SetActive(true);
        // The window is already active, and the flag makes Update activate it once more on the
        // next frame.
        inventoryButtonClicked = true;
    }

    public void StatusButton()
    {
        inventoryWindow.SetActive(false);
        equipmentWindow.SetActive(false);
        magicWindow.SetActive(false);
        statusWindow.SetActive(true);
        // Makes the next Update take a fresh stat snapshot and fill the status texts.
        statusButtonClicked = true;
    }

    public void EquipmentButton()
    {
        statusWindow.SetActive(false);
        inventoryWindow.SetActive(false);
        magicWindow.SetActive(false);
        equipmentWindow.SetActive(true);
        // The equipment window is activated directly here, so the flag is left false and Update's
        // equipment branch does not run because of this button.
        equipmentButtonClicked = false;
    }

    public void SpellButton()
    {
        inventoryWindow.SetActive(false);
        equipmentWindow.SetActive(false);
        statusWindow.SetActive(false);
        // The spell buttons were built at Start, so no flag or rebuild is needed here.
        magicWindow.SetActive(true);
    }

    public void SaveButton()
    {
        // Saves only the consumable inventory; the equipment inventory is not written.
        potionInventory.Save();
        Debug.Log("Inventory Saved");
    }

    public void LoadButton()
    {
        // Loads only the consumable inventory. Update then gives any slot not yet present in
        // inventoryButtonList a new button on the next frame.
        potionInventory.Load();
        Debug.Log("Inventory Loaded");
    }

    public void ExitButton()
    {
        // Application.Quit has no effect in the Unity editor; the log line still runs.
        Application.Quit();
        Debug.Log("Exit Application");
    }

    /// <summary>
    /// Each category button hides the other four panels and shows its own. It then builds that
    /// category's new buttons, and the active panel also decides which map Update tints.
    /// </summary>
    public void EquipmentWeaponSlot1Button()
    {
        offHandSlotPanel.SetActive(false);
        headSlotPanel.SetActive(false);
        bodySlotPanel.SetActive(false);
        bootSlotPanel.SetActive(false);
        mainHandSlotPanel.SetActive(true);
        CreateInventoryDisplayEquipment("MainHand");
    }

    public void EquipmentWeaponSlot2Button()
    {
        mainHandSlotPanel.SetActive(false);
        headSlotPanel.SetActive(false);
        bodySlotPanel.SetActive(false);
        bootSlotPanel.SetActive(false);
        offHandSlotPanel.SetActive(true);
        CreateInventoryDisplayEquipment("OffHand");
    }

    public void EquipmentHeadSlotButton()
    {
        mainHandSlotPanel.SetActive(false);
        offHandSlotPanel.SetActive(false);
        bodySlotPanel.SetActive(false);
        bootSlotPanel.SetActive(false);
        headSlotPanel.SetActive(true);
        CreateInventoryDisplayEquipment("Head");
    }

    public void EquipmentBodySlotButton()
    {
        mainHandSlotPanel.SetActive(false);
        offHandSlotPanel.SetActive(false);
        headSlotPanel.SetActive(false);
        bootSlotPanel.SetActive(false);
        bodySlotPanel.SetActive(true);
        CreateInventoryDisplayEquipment("Body");
    }

    public void EquipmentBootSlotButton()
    {
        mainHandSlotPanel.SetActive(false);
        offHandSlotPanel.SetActive(false);
        headSlotPanel.SetActive(false);
        bodySlotPanel.SetActive(false);
        bootSlotPanel.SetActive(true);
        CreateInventoryDisplayEquipment("Boot");
    }

    /// <summary>
    /// Runs once from Start. It creates one button per spell with the magic window on, then
    /// switches the window off. Each button shows spell.spellName but sends spell.name to
    /// SpellButtonClick.
    /// </summary>
    public void CreateSpellDisplay()
    {
        magicWindow.SetActive(true);
        foreach (Spell spell in spellList)
        {
            GameObject button = Instantiate(spellButtonPrefab);
            button.transform.SetParent(spellButtonPanel.transform, false);

            button.transform.GetChild(0).GetComponent<Text>().text = spell.spellName;

            // A local copy is captured so each listener keeps its own spell's name.
            String spellName = spell.name;
            button.GetComponent<Button>().onClick.AddListener(() => { SpellButtonClick(spellName); });
            spellButtonList.Add(button);
        }
        magicWindow.SetActive(false);
    }

    /// <summary>
    /// Matches by spell.name with a linear search. If two spells share a name, each match runs in
    /// list order, and the last one's animation and texts remain.
    /// </summary>
    public void SpellButtonClick(String name)
    {
        foreach (Spell spell in spellList)
        {
            if (name == spell.name)
            {
                // The spell's animation controller is swapped in, and the isAttacking parameter
                // starts it. The controller must define that bool.
                spellSprite.GetComponent<Animator>().runtimeAnimatorController = spell.animation;
                spellSprite.GetComponent<Animator>().SetBool("isAttacking", true);
                // The three texts show the clicked spell's display name, target and mana cost.
                spellName.text = spell.spellName;
                spellTarget.text = spell.target.ToString();
                spellManaCost.text = spell.manaCost.ToString();
            }
        }
    }
}
