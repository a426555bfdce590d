/*
 * Drives the game through a scripted harness: each test starts a fresh game, sends text commands
 * such as moves, key presses, clicks and waits through Play.Do, then checks the player position,
 * scene index, the PlayerData and WorldData singletons, inventories and objects found by name.
 * Several tests click Status and then Back to reload the world scene and confirm that changed
 * world state survives the reload. All tests share these singletons, so each one begins with
 * Game.Start or Play.NewGame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Menu and world jobs, typed into the example program.</summary>
public class WorldTests
{
    [Fact]
    public void NewGameResetsThePlayerAndTheWorldAndStandsOnTheEntrance()
    {
        // The save path points at a new temporary directory before Game.Start, so the game starts
        // against an empty directory.
        Application.persistentDataPath = System.IO.Directory.CreateTempSubdirectory().FullName;
        Game.Start();
        Assert.Contains("[New Game]", Play.Do("show"));
        // Health 3, two potions and a chest tagged open are set first, so the checks after New
        // Game show each value was reset rather than never set.
        PlayerData.Instance.playerCurrentHealth = 3;
        PlayerData.Instance.consumeableInventory.AddItem(GameAssets.HealthPotion, 2, "");
        WorldData.Instance.GetObjectData("6f1c2a4e-0d1b-4c39-9a57-3e1f0b6c2a01").AddTag("open");

        Play.Do("click New Game");

        // New Game is expected to land in scene 1 with health 10, an empty consumable inventory, a
        // closed chest and the player at the origin.
        Assert.Equal(1, Play.Scene());
        Assert.Equal(10, PlayerData.Instance.playerCurrentHealth);
        Assert.Empty(GameAssets.ConsumableInventory.Container.Items);
        Assert.False(Play.Find("Chest").GetComponent<Container>().isOpen);
        Assert.Equal(new Vector3(0f, 0f, 0f), Play.PlayerPosition());
    }

    [Fact]
    public void MovementStepsOneCellAndWallsBlockButTurnTheFacing()
    {
        Play.NewGame();

        Play.Do("move right");
        Assert.Equal(new Vector3(1f, 0f, 0f), Play.PlayerPosition());
        Assert.Equal("right", PlayerData.Instance.playerDirection);

        // The first left move from x=1 reaches 0 and the second is blocked, so the position stays
        // at the origin while the facing still turns left.
        Play.Do("move left", "move left");
        Assert.Equal(new Vector3(0f, 0f, 0f), Play.PlayerPosition());
        Assert.Equal("left", PlayerData.Instance.playerDirection);

        // Moving down from the origin is blocked as well, yet the facing still becomes "down".
        Play.Do("move down");
        Assert.Equal(new Vector3(0f, 0f, 0f), Play.PlayerPosition());
        Assert.Equal("down", PlayerData.Instance.playerDirection);

        // With both axes held for half a second, the player ends exactly one cell right at
        // (1,0,0), with no vertical step.
        Input.HoldAxis("Horizontal", 1f);
        Input.HoldAxis("Vertical", 1f);
        EngineLoop.Run(0.5f);
        Assert.Equal(new Vector3(1f, 0f, 0f), Play.PlayerPosition());

        // Once stopMoving is set, a move command leaves the position unchanged.
        PlayerData.Instance.stopMoving = true;
        Play.Do("move right");
        Assert.Equal(new Vector3(1f, 0f, 0f), Play.PlayerPosition());
    }

    [Fact]
    public void ChestGivesItsItemsOnceAndStaysOpenAfterASceneChange()
    {
        Play.NewGame();
        Play.Do(Play.ToChest);
        Assert.Equal(new Vector3(2f, 0f, 0f), Play.PlayerPosition());

        // Pressing E at (2,0,0) opens the chest; the shown output then lists two potions and
        // Boots, and the equipment inventory holds six entries.
        string shown = Play.Do("key E", "show");

        Assert.Equal(2, Play.Count(GameAssets.ConsumableInventory, GameAssets.HealthPotion));
        Assert.Equal(6, GameAssets.EquipmentInventory.Container.Items.Count);
        Assert.Contains("ItemName: Health Potion\nAmount: 2", shown.Replace("\r", ""));
        Assert.Contains("ItemName: Boots", shown);
        // AddedItemPanel is still found after 4.5 seconds and is gone 0.5 seconds later, so it
        // lasts more than 4.5 and at most 5 seconds.
        Play.Do("wait 4.5");
        Assert.True(Play.Find("AddedItemPanel") != null);
        Play.Do("wait 0.5");
        Assert.True(Play.Find("AddedItemPanel") == null);

        // A second E press adds nothing, and the potion count stays at 2.
        Play.Do("key E");
        Assert.Equal(2, Play.Count(GameAssets.ConsumableInventory, GameAssets.HealthPotion));

        // After the Status and Back reload the chest is still open and another E still gives
        // nothing, so its opened state outlives the reload.
        Play.Do("click Status", "click Back", "key E");
        Assert.True(Play.Find("Chest").GetComponent<Container>().isOpen);
        Assert.Equal(2, Play.Count(GameAssets.ConsumableInventory, GameAssets.HealthPotion));
        Assert.Equal(6, GameAssets.EquipmentInventory.Container.Items.Count);
    }

    [Fact]
    public void InteractionNeedsTheFacingTheObjectAsks()
    {
        Play.NewGame();
        // Two right moves leave the player facing right; the chest then gives nothing, unlike
        // after ToChest, so the facing matters.
        Play.Do("move right", "move right", "key E");
        Assert.Empty(GameAssets.ConsumableInventory.Container.Items);
    }

    [Fact]
    public void TorchLightsAndStaysLitAfterASceneChange()
    {
        Play.NewGame();
        Play.Do("move right", "move right", "move right", "move right", "move up");
        // Before E, the shown scene has no TorchLight entry; after E it reports "burning", and it
        // still does after a reload.
        Assert.DoesNotContain("TorchLight", Play.Do("show"));

        Assert.Contains("TorchLight: burning", Play.Do("key E", "show"));
        Assert.Contains("TorchLight: burning", Play.Do("click Status", "click Back", "show"));
    }

    [Fact]
    public void ItemIsPickedUpOnceAndStaysGone()
    {
        Play.NewGame();
        Play.Do("move right", "move right", "move right", "move right", "move right");

        // E takes the potion: one potion enters the inventory, and HealthPotionItem is missing
        // from the shown scene, also after a reload.
        string shown = Play.Do("key E", "show");

        Assert.Equal(1, Play.Count(GameAssets.ConsumableInventory, GameAssets.HealthPotion));
        Assert.DoesNotContain("HealthPotionItem", shown);
        Assert.Contains("ItemName: Health Potion\nAmount: 1", shown.Replace("\r", ""));
        Assert.DoesNotContain("HealthPotionItem", Play.Do("click Status", "click Back", "show"));
    }

    [Fact]
    public void EnemyShowsItsDetectionTextWhileThePlayerIsInRange()
    {
        Play.NewGame();
        // The first nine steps of ToDetection stay out of range; one step up shows the goblin's
        // "!" text, and one step down hides it again.
        Play.Do(Play.ToDetection.Take(9).ToArray());
        Assert.DoesNotContain("GoblinDetectionText", Play.Do("show"));

        Assert.Contains("GoblinDetectionText: !", Play.Do("move up", "show"));
        Assert.DoesNotContain("GoblinDetectionText", Play.Do("move down", "show"));
    }

    [Fact]
    public void EnemyInAttackRangeStopsThePlayerWalksUpAndStartsTheBattle()
    {
        Play.NewGame();
        Assert.True(Play.Find("SpawnedGoblin") != null);
        Play.Do(Play.ToDetection);

        // Stepping up at the end of ToDetection enters attack range: movement stops, scene 2
        // loads, and PlayerData records the goblin asset, its ID and its position (8,4).
        Play.Do("move up");

        Assert.True(PlayerData.Instance.stopMoving);
        Assert.Equal(2, Play.Scene());
        Assert.Same(GameAssets.Goblin, PlayerData.Instance.enemyEncounter);
        Assert.Equal("c57e2b90-4d1a-4e6f-8b3c-2f9a7d1e6b05", PlayerData.Instance.enemyEncounterID);
        Assert.Equal(new Vector2(8f, 4f), PlayerData.Instance.enemyPosition);
    }

    [Fact]
    public void SpawnedEnemiesAppearOnTheFirstWorldLoadOnly()
    {
        Play.NewGame();
        Play.Do("wait 0.1");
        Assert.True(Play.Find("SpawnedGoblin") != null);

        // After a reload SpawnedGoblin is no longer found, only Goblin, so the spawn happens on
        // the first world load alone.
        Play.Do("click Status", "click Back");
        Assert.True(Play.Find("SpawnedGoblin") == null);
        Assert.True(Play.Find("Goblin") != null);
    }

    [Fact]
    public void TalkingToTheTraderHandsItsDialogueToPlayerDataAndLoadsTheDialogue()
    {
        Play.NewGame();
        Play.Do(Play.ToTrader);
        // E at the trader loads scene 4 and sets in PlayerData the same dialogue and answer lists,
        // the trader flag, two items, its ID and its portrait.
        Play.Do("key E");

        Assert.Equal(4, Play.Scene());
        Assert.Same(GameAssets.TraderDialogue.NPCDialogues, PlayerData.Instance.dialogueOptions);
        Assert.Same(GameAssets.TraderDialogue.PlayerAnswers, PlayerData.Instance.playerAnswers);
        Assert.True(PlayerData.Instance.isTrader);
        Assert.Equal(2, PlayerData.Instance.npcItems.Count);
        Assert.Equal("3a8c6e14-7b2d-4f90-a6c3-5d9e1f2b7a04", PlayerData.Instance.npcUniqueID);
        Assert.Equal("Trader Portrait", PlayerData.Instance.npcSprite.name);
    }

    [Fact]
    public void StatusOpensTheCharacterMenuAndBackReturnsToTheSavedCell()
    {
        Play.NewGame();
        // The player stands at (1,1,0) before Status, and Back must restore exactly this cell, not
        // the entrance.
        Play.Do("move right", "move up");

        Play.Do("click Status");
        Assert.Equal(3, Play.Scene());
        Assert.True(Play.Find("StatusWindow") != null);

        Play.Do("click Back");
        Assert.Equal(1, Play.Scene());
        Assert.Equal(new Vector3(1f, 1f, 0f), Play.PlayerPosition());
    }

    [Fact]
    public void UniqueIDGivesAnObjectWithoutAnIdANewGuidAndKeepsAGivenOne()
    {
        Play.NewGame();
        // The chest keeps its given ID, while the spawned goblin gets a parsable GUID that differs
        // from the one held by the spawner's enemy after the reload.
        string first = Play.Find("SpawnedGoblin").GetComponent<UniqueID>().GUID;
        Assert.Equal("6f1c2a4e-0d1b-4c39-9a57-3e1f0b6c2a01", Play.Find("Chest").GetComponent<UniqueID>().GUID);

        Play.Do("click Status", "click Back");
        Assert.True(System.Guid.TryParse(first, out _));
        Assert.NotEqual(first, Play.Find("EnemySpawner").GetComponent<EnemySpawner>().enemy.GetComponent<UniqueID>().GUID);
    }
}
