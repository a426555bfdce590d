/*
 * Builds the main menu and creates the PlayerData, WorldData and GlobalSpellList objects, filling
 * them from GameAssets, so GameAssets.Create must run first.
 */
using UnityEngine;

/// <summary>Scene 0, main menu: the persistent singletons and the New Game button.</summary>
public static class MenuScene
{
    public static void Build()
    {
        PlayerData playerData = new GameObject("PlayerData").AddComponent<PlayerData>();
        playerData.consumeableInventory = GameAssets.ConsumableInventory;
        playerData.equipmentInventory = GameAssets.EquipmentInventory;
        playerData.playerEquipment = GameAssets.Equipment;
        new GameObject("WorldData").AddComponent<WorldData>();
        GlobalSpellList spells = new GameObject("GlobalSpellList").AddComponent<GlobalSpellList>();
        spells.fireball = GameAssets.Fireball;
        spells.thunder = GameAssets.Thunder;
        spells.heal = GameAssets.Heal;

        GameObject canvas = Game.Canvas();
        MenuScript menu = canvas.AddComponent<MenuScript>();
        Game.Label("Title", canvas.transform, "Main Menu");
        // The label is the object name, so typing click New Game calls menu.NewGame.
        Game.Button("New Game", canvas.transform, menu.NewGame);
    }
}
