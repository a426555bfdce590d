/*
 * Checks the character menu, opened from a new game, sometimes after walking to the chest and
 * opening it for its items. The tests click through stats, inventory, equipment, spells, save,
 * load and exit, checking the printed screen and the shared inventory and equipment assets.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Character menu jobs, opened with Status in the world.</summary>
public class StatusTests
{
    /// <summary>A new game with the chest opened, then the character menu.</summary>
    private static void ToMenuWithChestItems()
    {
        Play.NewGame();
        Play.Do(Play.ToChest);
        // E opens the chest reached by ToChest, giving the items the later tests use, and Status
        // then opens the menu.
        Play.Do("key E", "click Status");
    }

    [Fact]
    public void StatusShowsTheStatsWithTheEquippedItemsTotals()
    {
        Play.NewGame();
        // Equipment is set on the asset directly, without the menu, so the stats screen shows the
        // totals of these three items.
        GameAssets.Equipment.mainHandItem = GameAssets.Sword;
        GameAssets.Equipment.offHandItem = GameAssets.Shield;
        GameAssets.Equipment.headItem = GameAssets.Helmet;
        PlayerData.Instance.playerCurrentHealth = 6;

        string shown = Play.Do("click Status", "show");

        Assert.Contains("Level: Level: 1", shown);
        Assert.Contains("Exp: Exp: 0 / 100", shown);
        Assert.Contains("Health: Health: 6 / 10", shown);
        Assert.Contains("Armor: Armor: 2", shown);
        Assert.Contains("Heat Resistance: 10", shown);
        Assert.Contains("Block Chance: 30", shown);
        Assert.Contains("Block Value: 2", shown);
        Assert.Contains("Physical Damage: 3", shown);
        Assert.Contains("Accuracy : 95", shown);
    }

    [Fact]
    public void PotionRestoresHealthUpToTheMaximumAndItsButtonGoesAtZero()
    {
        ToMenuWithChestItems();
        PlayerData.Instance.playerCurrentHealth = 7;

        // Health goes from 7 to the cap of 10, and the chest's two health potions drop to one.
        string used = Play.Do("click Inventory", "click Health Potion", "show");
        Assert.Equal(10, PlayerData.Instance.playerCurrentHealth);
        Assert.Contains("ItemName: Health Potion\nAmount: 1", used.Replace("\r", ""));

        // The second potion empties the slot, so its button goes; the Fire Scroll, by contrast,
        // only prints its test message here and stays at 1.
        Assert.DoesNotContain("[Health Potion]", Play.Do("click Health Potion", "show"));
        Assert.Equal(0, Play.Count(GameAssets.ConsumableInventory, GameAssets.HealthPotion));
        Assert.Contains("Scroll Test", Play.Do("click Fire Scroll"));
        Assert.Equal(1, Play.Count(GameAssets.ConsumableInventory, GameAssets.FireScroll));
    }

    [Fact]
    public void ACategoryListShownBeforeAnyCategoryIsChosenIsRefreshedWithoutErrors()
    {
        ToMenuWithChestItems();
        // The main-hand list panel is switched on before any category is picked; the click and one
        // second of waiting must then refresh it with no exception in the captured output.
        Play.Find("Canvas").GetComponent<StatusUI>().mainHandSlotPanel.SetActive(true);

        Assert.DoesNotContain("Exception", Play.Do("click Equipment", "wait 1"));
    }

    [Fact]
    public void EquippingMarksTheItemUnmarksTheOneItReplacesAndASecondClickUnequips()
    {
        ToMenuWithChestItems();
        string list = Play.Do("click Equipment", "click Main Hand", "show");
        Assert.Contains("[Sword]", list);
        Assert.Contains("[Axe]", list);
        Assert.DoesNotContain("[Helmet]", list);

        // The red mark follows the equipped flag: choosing the axe moves it off the sword, whose
        // slot 0 loses isEquiped, and a second click on the axe unequips it and dims the main-hand
        // icon.
        string sword = Play.Do("click Sword", "show");
        Assert.Contains("[Sword] (red)", sword);
        Assert.DoesNotContain("EquipmentSlotMainHandIcon: dimmed", sword);
        Assert.Same(GameAssets.Sword, GameAssets.Equipment.mainHandItem);

        string axe = Play.Do("click Axe", "show");
        Assert.Contains("[Axe] (red)", axe);
        Assert.Contains("[Sword]\n", axe.Replace("\r", ""));
        Assert.Same(GameAssets.Axe, GameAssets.Equipment.mainHandItem);
        Assert.False(GameAssets.EquipmentInventory.Container.Items[0].isEquiped);

        string off = Play.Do("click Axe", "show");
        Assert.Contains("[Axe]\n", off.Replace("\r", ""));
        Assert.Contains("EquipmentSlotMainHandIcon: dimmed", off);
        Assert.Null(GameAssets.Equipment.mainHandItem);

        // With the main hand now empty and nothing else equipped, the body armour alone gives the
        // armour of 2.
        Assert.Contains("Armor: Armor: 2", Play.Do("click Body", "click Body Armor", "click Status", "show"));
    }

    [Fact]
    public void SpellClickShowsItsNameTargetAndCost()
    {
        Play.NewGame();

        // Heal's cost of 3 is the same 3 mana the battle heal test spends.
        string shown = Play.Do("click Status", "click Magic", "click Heal", "show");

        Assert.Contains("SpellName: Heal", shown);
        Assert.Contains("SpellTarget: self", shown);
        Assert.Contains("SpellManaCost: 3", shown);
    }

    [Fact]
    public void LoadBringsBackTheSavedCounts()
    {
        ToMenuWithChestItems();
        // Save writes the file into this game's temporary data folder; using a potion then takes
        // the count from 2 to 1, and Load brings back 2 with the same HealthPotion object.
        Play.Do("click Save");
        Assert.True(File.Exists(Application.persistentDataPath + GameAssets.ConsumableInventory.savePath));

        Play.Do("click Inventory", "click Health Potion");
        Assert.Equal(1, Play.Count(GameAssets.ConsumableInventory, GameAssets.HealthPotion));

        string loaded = Play.Do("click Load", "show");
        Assert.Equal(2, Play.Count(GameAssets.ConsumableInventory, GameAssets.HealthPotion));
        Assert.Same(GameAssets.HealthPotion, GameAssets.ConsumableInventory.Container.Items[0].item);
        Assert.Contains("ItemName: Health Potion\nAmount: 2", loaded.Replace("\r", ""));
    }

    [Fact]
    public void ExitQuitsAndEmptiesTheInventoriesAndTheEquipment()
    {
        ToMenuWithChestItems();
        GameAssets.Equipment.mainHandItem = GameAssets.Sword;

        // Exit marks the application as quitting and empties both inventory assets and the
        // equipment, including the main hand set above.
        Play.Do("click Exit");

        Assert.True(Application.isQuitting);
        Assert.Empty(GameAssets.ConsumableInventory.Container.Items);
        Assert.Empty(GameAssets.EquipmentInventory.Container.Items);
        Assert.Null(GameAssets.Equipment.mainHandItem);
    }
}
