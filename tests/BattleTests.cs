/*
 * Drives battles through text commands. Each test starts a new game through Play.ToBattle and
 * changes goblin, player and equipment assets in the setup callback. It then clicks and waits its
 * way through the turns, checking the printed screen and the shared PlayerData and GameAssets
 * state. The callback runs after NewGame and before the walk to the goblin, so its changes are
 * already set when the battle begins. Certain and EnemyHits fix the random rolls, which makes the
 * damage figures in the assertions exact.
 */
using UnityEngine;
using Xunit;

/// <summary>Battle jobs, fought against the goblin after walking into it from a new game.</summary>
public class BattleTests
{
    /// <summary>Certain rolls: the goblin never evades and always uses Slash (3 physical damage).</summary>
    private static void Certain()
    {
        GameAssets.Goblin.evasion = 0;
        GameAssets.Goblin.attack2 = GameAssets.Goblin.attack1;
    }

    /// <summary>The goblin's attacks always hit the player or always miss.</summary>
    private static void EnemyHits(bool hits)
    {
        PlayerData.Instance.Evasion = hits ? 0 : 10;
        GameAssets.Goblin.attack1.accuracy = hits ? 90 : 1;
    }

    [Fact]
    public void AttackHitsForTheWeaponDamageLessArmourAndTheEnemyAnswers()
    {
        Play.ToBattle(() =>
        {
            Certain();
            EnemyHits(true);
            GameAssets.Equipment.mainHandItem = GameAssets.Sword;
        });

        // With the sword equipped and the player acting first, the 2 damage takes the goblin from
        // 8 to 6, and the Attack button stays hidden while the turn plays out.
        string player = Play.Do("click Attack", "show");
        Assert.Contains("ActionText: You deal 2 damage", player);
        Assert.Contains("Enemy Health: 6 / 8", player);
        Assert.DoesNotContain("[Attack]", player);

        // Two seconds and a click move on to the goblin's turn, where Slash's 3 damage takes the
        // player from 10 to 7; the next wait and click give the Attack button back.
        string enemy = Play.Do("wait 2", "key Mouse0", "show");
        Assert.Contains("The Enemy attacks you with Slash and deals 3 damage", enemy);
        Assert.Contains("Player Health: 7 / 10", enemy);
        Assert.Contains("[Attack]", Play.Do("wait 2", "key Mouse0", "show"));
    }

    [Fact]
    public void DamageSpellCostsManaAndASpellWithTooLittleManaTakesNoTurn()
    {
        Play.ToBattle(() =>
        {
            Certain();
            EnemyHits(false);
            GameAssets.Thunder.manaCost = 7;
        });

        // Fireball deals 4, taking the goblin from 8 to 4, and costs 4 mana, 10 to 6; the waits
        // and clicks after it let the goblin's missed turn pass.
        string cast = Play.Do("click Magic", "click Fireball", "show");
        Assert.Contains("You deal 4 damage with Fireball", cast);
        Assert.Contains("Mana 6 / 10", cast);
        Assert.Contains("Enemy Health: 4 / 8", cast);
        Play.Do("wait 2", "key Mouse0", "wait 2", "key Mouse0");

        // Thunder was made to cost 7, one more than the 6 left, so it is refused. The checks after
        // the click show no mana spent and no damage on either side, with the Attack button back,
        // so the goblin got no turn.
        string refused = Play.Do("click Magic", "click Thunder", "show");
        Assert.Contains("You dont have enought Mana", refused);
        string back = Play.Do("key Mouse0", "wait 2", "show");
        Assert.Contains("[Attack]", back);
        Assert.Contains("Mana 6 / 10", back);
        Assert.Contains("Enemy Health: 4 / 8", back);
        Assert.Contains("Player Health: 10 / 10", back);
        // Back from the magic list hides the spell buttons again.
        Assert.DoesNotContain("[Fireball]", Play.Do("click Magic", "click Back", "show"));
    }

    [Fact]
    public void HealSpellHealsUpToTheMaximum()
    {
        Play.ToBattle(() =>
        {
            Certain();
            EnemyHits(false);
            PlayerData.Instance.playerCurrentHealth = 8;
        });

        // Starting at 8 of 10, the 5-point heal is capped at 10, and mana falls from 10 to 7, the
        // 3 the heal costs.
        string healed = Play.Do("click Magic", "click Heal", "show");

        Assert.Contains("You heal yourself for 5", healed);
        Assert.Contains("Player Health: 10 / 10", healed);
        Assert.Contains("Mana 7 / 10", healed);
    }

    [Fact]
    public void PotionHealsUpToTheMaximumItsButtonGoesAtZeroAndAFasterEnemyThenActs()
    {
        Play.ToBattle(() =>
        {
            Certain();
            EnemyHits(false);
            GameAssets.Goblin.speed = 20;
            PlayerData.Instance.playerCurrentHealth = 7;
            PlayerData.Instance.consumeableInventory.AddItem(GameAssets.HealthPotion, 1, "");
        });

        // The one potion added in setup lifts health from 7 to the cap of 10 and leaves the
        // consumable inventory empty; the goblin, at speed 20, still takes its turn and misses.
        string used = Play.Do("click Items", "click Health Potion", "show");
        Assert.Contains("Player Health: 10 / 10", used);
        Assert.Contains("The Enemies Attack Missed", used);
        Assert.Empty(GameAssets.ConsumableInventory.Container.Items);

        // Stepping through the messages gives control back to the player, and with the potion used
        // up the Items list no longer offers it.
        Play.Do("wait 2", "key Mouse0", "wait 2", "key Mouse0");
        string next = Play.Do("show");
        Assert.Contains("[Attack]", next);
        Assert.DoesNotContain("[Health Potion]", Play.Do("click Items", "show"));
    }

    [Fact]
    public void ScrollDealsItsSpellsDamage()
    {
        Play.ToBattle(() =>
        {
            Certain();
            EnemyHits(false);
            PlayerData.Instance.consumeableInventory.AddItem(GameAssets.FireScroll, 1, "");
        });

        // The scroll's 4 damage takes the goblin from 8 to 4, the same as Fireball in the spell
        // test.
        string used = Play.Do("click Items", "click Fire Scroll", "show");

        Assert.Contains("You use a Fire Scroll and deal 4 Damage", used);
        Assert.Contains("Enemy Health: 4 / 8", used);
    }

    [Fact]
    public void WinGivesExperienceAndALevelTagsTheEnemyDeadAndReturnsToTheEncounter()
    {
        Play.ToBattle(() =>
        {
            Certain();
            GameAssets.Goblin.currentHealth = 2;
            GameAssets.Equipment.mainHandItem = GameAssets.Sword;
            PlayerData.Instance.CurrentExp = 50;
        });

        // The sword's 2 damage kills the goblin set to 2 health. Experience goes from 50 plus 60
        // to 110, past the 100 needed at level 1, so the player reaches level 2 with 10 left over,
        // a new maximum of 200 and maximum health raised from 10 to 15.
        Play.Do("click Attack", "wait 2");
        Assert.Contains("You gain 60 Experience", Play.Do("key Mouse0", "show"));
        Assert.Contains("You gain a new Level", Play.Do("key Mouse0", "show"));
        Assert.Contains("You Win", Play.Do("key Mouse0", "show"));
        Play.Do("key Mouse0");

        Assert.Equal(2, PlayerData.Instance.CurrentLevel);
        Assert.Equal(10, PlayerData.Instance.CurrentExp);
        Assert.Equal(200, PlayerData.Instance.MaxExp);
        Assert.Equal(15, PlayerData.Instance.playerMaxHealth);
        // After the win the player is back in scene 1 with the goblin object gone, and walking
        // works again.
        Assert.Equal(1, Play.Scene());
        Assert.Equal(new Vector3(8f, 4f, 0f), Play.PlayerPosition());
        Assert.True(Play.Find("Goblin") == null);
        Play.Do("move down");
        Assert.Equal(new Vector3(8f, 3f, 0f), Play.PlayerPosition());
    }

    [Fact]
    public void AWinAfterTheEnemysTurnOrByAScrollAlsoLevelsUp()
    {
        Play.ToBattle(() =>
        {
            Certain();
            EnemyHits(false);
            GameAssets.Goblin.speed = 20;
            GameAssets.Goblin.currentHealth = 2;
            GameAssets.Equipment.mainHandItem = GameAssets.Sword;
            PlayerData.Instance.CurrentExp = 50;
        });
        // Here the win comes after the faster goblin's missed turn instead of straight from the
        // player's attack, and the level-up message must still be reached.
        Play.Do("click Attack", "wait 2", "key Mouse0", "wait 2", "key Mouse0", "key Mouse0");
        Assert.Contains("You gain a new Level", Play.Do("show"));
        Assert.Equal(2, PlayerData.Instance.CurrentLevel);

        // A second new game, this time finishing the 2-health goblin with the Fire Scroll's 4
        // damage instead of a weapon.
        Play.ToBattle(() =>
        {
            GameAssets.Goblin.currentHealth = 2;
            PlayerData.Instance.CurrentExp = 50;
            PlayerData.Instance.consumeableInventory.AddItem(GameAssets.FireScroll, 1, "");
        });
        Play.Do("click Items", "click Fire Scroll", "wait 2", "key Mouse0", "key Mouse0");
        Assert.Contains("You gain a new Level", Play.Do("show"));
        Assert.Equal(2, PlayerData.Instance.CurrentLevel);
    }

    [Fact]
    public void LossShowsDeathAndLoadsTheMenu()
    {
        Play.ToBattle(() =>
        {
            Certain();
            EnemyHits(true);
            GameAssets.Goblin.speed = 20;
            PlayerData.Instance.playerCurrentHealth = 1;
        });

        // With 1 health and a faster goblin certain to hit, its 3-damage Slash ends the fight
        // before the player's attack lands; the click after the death message loads the main menu,
        // scene 0.
        Play.Do("click Attack", "wait 2");
        Assert.Contains("Youre Dead", Play.Do("key Mouse0", "show"));
        Play.Do("key Mouse0");

        Assert.Equal(0, Play.Scene());
        Assert.Contains("[New Game]", Play.Do("show"));
    }

    [Fact]
    public void EscapeKeepsTheHealthAndReturnsToTheEntrance()
    {
        // No rolls are fixed here: escape is expected to return to scene 1 at the entrance (0,0,0)
        // with the goblin still present and the health of 7 kept.
        Play.ToBattle(() => PlayerData.Instance.playerCurrentHealth = 7);

        Play.Do("click Escape");

        Assert.Equal(1, Play.Scene());
        Assert.Equal(new Vector3(0f, 0f, 0f), Play.PlayerPosition());
        Assert.Equal(7, PlayerData.Instance.playerCurrentHealth);
        Assert.True(Play.Find("Goblin") != null);
        Play.Do("move right");
        Assert.Equal(new Vector3(1f, 0f, 0f), Play.PlayerPosition());
    }

    [Fact]
    public void FasterEnemyActsFirstAndArmourAndResistancesReduceItsDamage()
    {
        // Expected figures: 20 heat damage less the helmet's 25 percent is 15, so the test counts
        // on the single physical point being fully taken by the helmet and body armour. The
        // goblin, at speed 20, hits before the player acts, so its health is still 8.
        Play.ToBattle(() =>
        {
            Certain();
            EnemyHits(true);
            GameAssets.Goblin.speed = 20;
            GameAssets.Goblin.attack1.physicalDamage = 1;
            GameAssets.Goblin.attack1.heatDamage = 20;
            GameAssets.Helmet.heatResistance = 25;
            GameAssets.Equipment.headItem = GameAssets.Helmet;
            GameAssets.Equipment.bodyItem = GameAssets.BodyArmor;
            PlayerData.Instance.playerMaxHealth = 100;
            PlayerData.Instance.playerCurrentHealth = 100;
        });

        string first = Play.Do("click Attack", "show");

        Assert.Contains("The Enemy attacks you with Slash and deals 15 damage", first);
        Assert.Contains("Player Health: 85 / 100", first);
        Assert.Contains("Enemy Health: 8 / 8", first);
    }

    [Fact]
    public void ShieldBlockSubtractsItsValue()
    {
        // With the shield's armour zeroed and a certain block, Slash's 3 damage less the shield's
        // block value of 2, the value the status test shows, leaves 1, taking the player from 10
        // to 9.
        Play.ToBattle(() =>
        {
            Certain();
            EnemyHits(true);
            GameAssets.Goblin.speed = 20;
            GameAssets.Shield.armor = 0;
            GameAssets.Shield.blockChance = 100;
            GameAssets.Equipment.offHandItem = GameAssets.Shield;
        });

        string blocked = Play.Do("click Attack", "show");

        Assert.Contains("you Block it and it deals 1 damage", blocked);
        Assert.Contains("Player Health: 9 / 10", blocked);
    }
}
