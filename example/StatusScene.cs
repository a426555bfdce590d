/*
 * Builds the character menu: one StatusUI receives every window, label, slot, list panel and
 * prefab through its fields, and each button calls a StatusUI method. The eight menu buttons sit
 * on the canvas itself and stay visible, while the four windows start inactive. Equipment is
 * nested as window, ScrollRect object, equipment panel and then one hidden list per slot. The
 * three button prefabs live under an inactive holder.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 3, character menu: StatusUI with its four windows, the menu buttons, the sixteen stat
/// texts, the potion list, the equipment categories and slots, and the spell preview.
/// </summary>
public static class StatusScene
{
    public static void Build()
    {
        Transform prefabs = Game.Prefabs();
        GameObject canvas = Game.Canvas();
        StatusUI status = canvas.AddComponent<StatusUI>();
        Transform c = canvas.transform;

        Game.Button("Status", c, status.StatusButton);
        Game.Button("Inventory", c, status.InventoryButton);
        Game.Button("Equipment", c, status.EquipmentButton);
        // The label comes from the object name, so typing click Magic calls status.SpellButton.
        Game.Button("Magic", c, status.SpellButton);
        Game.Button("Save", c, status.SaveButton);
        Game.Button("Load", c, status.LoadButton);
        Game.Button("Exit", c, status.ExitButton);
        Game.Button("Back", c, status.BackButton);

        status.statusWindow = Game.Panel("StatusWindow", c, false);
        Transform s = status.statusWindow.transform;
        // Each stat field stores the GameObject of a label whose text starts empty, not the Text
        // component.
        status.levelUI = Game.Label("Level", s).gameObject;
        status.expUI = Game.Label("Exp", s).gameObject;
        status.healthUI = Game.Label("Health", s).gameObject;
        status.manaUI = Game.Label("Mana", s).gameObject;
        status.armorUI = Game.Label("Armor", s).gameObject;
        status.heatResUI = Game.Label("HeatResistance", s).gameObject;
        status.coldResUI = Game.Label("ColdResistance", s).gameObject;
        status.natureResUI = Game.Label("NatureResistance", s).gameObject;
        status.blockChanceUI = Game.Label("BlockChance", s).gameObject;
        status.blockValueUI = Game.Label("BlockValue", s).gameObject;
        status.evasionChanceUI = Game.Label("Evasion", s).gameObject;
        status.physicalDamageUI = Game.Label("PhysicalDamage", s).gameObject;
        status.heatDamageUI = Game.Label("HeatDamage", s).gameObject;
        status.coldDamageUI = Game.Label("ColdDamage", s).gameObject;
        status.natureDamageUI = Game.Label("NatureDamage", s).gameObject;
        status.accuracyUI = Game.Label("Accuracy", s).gameObject;

        status.inventoryWindow = Game.Panel("InventoryWindow", c, false);
        status.panelToAttachButtonsTo = Game.Panel("PotionList", status.inventoryWindow.transform);
        // Show and click read a button's label from the first child that holds a Text, which here
        // is ItemName rather than Amount.
        status.itemButtonPrefab = Game.ItemButtonPrefab(prefabs);

        status.equipmentWindow = Game.Panel("EquipmentWindow", c, false);
        Transform e = status.equipmentWindow.transform;
        // The category buttons and the slot objects are separate: the five buttons call StatusUI,
        // while each slot has no Button and only holds an icon Image.
        Game.Button("Main Hand", e, status.EquipmentWeaponSlot1Button);
        Game.Button("Off Hand", e, status.EquipmentWeaponSlot2Button);
        Game.Button("Head", e, status.EquipmentHeadSlotButton);
        Game.Button("Body", e, status.EquipmentBodySlotButton);
        Game.Button("Boot", e, status.EquipmentBootSlotButton);
        status.mainHandSlot = Slot("EquipmentSlotMainHand", e);
        status.offHandSlot = Slot("EquipmentSlotOffHand", e);
        status.headSlot = Slot("EquipmentSlotHead", e);
        status.bodySlot = Slot("EquipmentSlotBody", e);
        status.bootSlot = Slot("EquipmentSlotBoot", e);
        status.scroll = Game.Panel("Scroll", e);
        status.scroll.AddComponent<ScrollRect>();
        status.equipmentPanel = Game.Panel("EquipmentPanel", status.scroll.transform);
        Transform p = status.equipmentPanel.transform;
        // All five lists start hidden inside the equipment panel, and only StatusUI holds
        // references to them.
        status.mainHandSlotPanel = Game.Panel("MainHandList", p, false);
        status.offHandSlotPanel = Game.Panel("OffHandList", p, false);
        status.headSlotPanel = Game.Panel("HeadList", p, false);
        status.bodySlotPanel = Game.Panel("BodyList", p, false);
        status.bootSlotPanel = Game.Panel("BootList", p, false);
        // Child 0 is Icon, which holds only an Image, and child 1 is ItemName. The label lookup
        // skips Icon because it has no Text, so an equipment button is known by its item name.
        GameObject equipmentPrefab = Game.Button("EquipmentButton", prefabs, null).gameObject;
        equipmentPrefab.AddComponent<InventoryItem>();
        Game.Panel("Icon", equipmentPrefab.transform).AddComponent<Image>();
        Game.Label("ItemName", equipmentPrefab.transform);
        status.equipmentPrefab = equipmentPrefab;

        status.magicWindow = Game.Panel("MagicWindow", c, false);
        Transform m = status.magicWindow.transform;
        status.spellButtonPanel = Game.Panel("SpellList", m);
        status.spellButtonPrefab = Game.TextButtonPrefab("SpellButton", prefabs);
        status.spellSprite = Game.Panel("SpellSprite", m);
        // The spell preview is an Animator on a plain panel, with three labels beside it for name,
        // target and mana cost, each starting empty.
        status.spellSprite.AddComponent<Animator>();
        status.spellName = Game.Label("SpellName", m);
        status.spellTarget = Game.Label("SpellTarget", m);
        status.spellManaCost = Game.Label("SpellManaCost", m);
    }

    /// <summary>An equipment slot: its name picks the slot, its icon Image is child 0.</summary>
    private static GameObject Slot(string name, Transform parent)
    {
        // The icon child is named after the slot with Icon appended, for example
        // EquipmentSlotHeadIcon, and holds the slot's only Image.
        GameObject slot = Game.Panel(name, parent);
        Game.Panel(name + "Icon", slot.transform).AddComponent<Image>();
        return slot;
    }
}
