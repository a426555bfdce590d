/*
 * Creates each shared asset once, in dependency order: spells before the scroll that points at
 * Fireball, items before the databases that hold them, databases before the inventories that use
 * them, and attacks inside each enemy. The results go into public static fields that the scene
 * builders read, so Create must run before any scene is built. Scriptable assets come from
 * ScriptableObject.CreateInstance through one helper; sprites and animator controllers are made
 * with new.
 */
using UnityEngine;

/// <summary>
/// The assets the scenes point at, created in code as the engine would load them from the
/// project's asset files: spells, items and their databases, inventories, equipment, the enemies
/// and the trader's dialogue. Sprites and animator controllers are blank.
/// </summary>
public static class GameAssets
{
    /// <summary>
    /// These fields stay null until Create runs, and a second Create replaces each one with a new
    /// instance.
    /// </summary>
    public static DamageSpell Fireball, Thunder;
    public static HealSpell Heal;
    public static PotionObject HealthPotion, ManaPotion;
    public static ScrollObject FireScroll;
    public static WeaponObject Sword, Axe;
    public static OffHandObject Shield;
    public static ArmorObject Helmet, BodyArmor, Boots;
    public static ItemDatabaseObject ConsumableDatabase, EquipmentDatabase;
    public static InventoryObject ConsumableInventory, EquipmentInventory;
    public static EquipmentSystem Equipment;
    public static Enemy Goblin, GoblinScout;
    public static DialogueOptions TraderDialogue;
    public static AnimatorOverrideController AttackAnimation;

    public static void Create()
    {
        AttackAnimation = Blank<AnimatorOverrideController>("Attack");

        // Fireball costs 4 mana for 4 heat damage and Thunder costs 6 mana for 6 energy damage,
        // both at accuracy 100. Heal costs 3 mana and restores 5 to the caster.
        Fireball = Spell<DamageSpell>("Fireball", 4, Target.enemy);
        Fireball.heatDamage = 4;
        Fireball.accuracy = 100;
        Thunder = Spell<DamageSpell>("Thunder", 6, Target.enemy);
        Thunder.energyDamage = 6;
        Thunder.accuracy = 100;
        Heal = Spell<HealSpell>("Heal", 3, Target.self);
        Heal.heal = 5;

        // The second argument is the Id, which must equal the item's index in the database built
        // below: Health Potion 0, Mana Potion 1, Fire Scroll 2.
        HealthPotion = Item<PotionObject>("Health Potion", 0, 25);
        HealthPotion.potionType = PotionType.HealthPotion;
        HealthPotion.restoredHealth = 5;
        ManaPotion = Item<PotionObject>("Mana Potion", 1, 40);
        ManaPotion.potionType = PotionType.ManaPotion;
        ManaPotion.restoredMana = 5;
        FireScroll = Item<ScrollObject>("Fire Scroll", 2, 30);
        // The scroll holds the Fireball asset itself, so Fireball must already exist.
        FireScroll.spellData = Fireball;
        ConsumableDatabase = Database(HealthPotion, ManaPotion, FireScroll);

        // Equipment numbers its Ids from 0 again because it has a database of its own: Sword 0 up
        // to Boots 5.
        Sword = Item<WeaponObject>("Sword", 0, 50);
        Sword.physicalDamage = 3;
        Sword.accuracy = 95;
        Axe = Item<WeaponObject>("Axe", 1, 60);
        Axe.physicalDamage = 5;
        Axe.heatDamage = 1;
        Axe.accuracy = 80;
        Shield = Item<OffHandObject>("Shield", 2, 40);
        Shield.armor = 1;
        Shield.blockChance = 30;
        Shield.blockValue = 2;
        Helmet = Armor("Helmet", 3, EquipmentType.Head, 1);
        Helmet.heatResistance = 10;
        BodyArmor = Armor("Body Armor", 4, EquipmentType.Body, 2);
        BodyArmor.coldResistance = 10;
        Boots = Armor("Boots", 5, EquipmentType.Boot, 1);
        Boots.natureResistance = 5;
        EquipmentDatabase = Database(Sword, Axe, Shield, Helmet, BodyArmor, Boots);

        // Only the consumable inventory gets a save path here.
        ConsumableInventory = Asset<InventoryObject>("Consumable Inventory");
        ConsumableInventory.database = ConsumableDatabase;
        ConsumableInventory.savePath = "/consumableInventory.json";
        EquipmentInventory = Asset<InventoryObject>("Equipment Inventory");
        EquipmentInventory.database = EquipmentDatabase;
        Equipment = Asset<EquipmentSystem>("Player Equipment");

        Goblin = Goblinoid("Goblin", 5);
        GoblinScout = Goblinoid("Goblin Scout", 12);

        TraderDialogue = Asset<DialogueOptions>("Trader Dialogue");
        TraderDialogue.isTrader = true;
        TraderDialogue.NPCDialogues.Add(new DialogueNPC { npcDialogueID = 0, text = "Welcome, traveller." });
        TraderDialogue.NPCDialogues.Add(new DialogueNPC { npcDialogueID = 1, text = "A goblin lurks in the north-east corner." });
        TraderDialogue.NPCDialogues.Add(new DialogueNPC { npcDialogueID = 2, text = "Potions, the best in the land." });
        TraderDialogue.PlayerAnswers.Add(new DialoguePlayer { playerDialogueID = 0, npcDialogueID = 1, text = "Any news?" });
        TraderDialogue.PlayerAnswers.Add(new DialoguePlayer { playerDialogueID = 1, npcDialogueID = 2, text = "What do you sell?" });
    }

    private static T Asset<T>(string name) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    /// <summary>A blank sprite or animator controller: there is no art.</summary>
    private static T Blank<T>(string name) where T : Object, new()
    {
        return new T { name = name };
    }

    /// <summary>
    /// Each spell gets its own blank controller named after it, for example Heal Animation.
    /// </summary>
    private static T Spell<T>(string name, int manaCost, Target target) where T : Spell
    {
        T spell = Asset<T>(name);
        spell.spellName = name;
        spell.manaCost = manaCost;
        spell.target = target;
        spell.animation = Blank<AnimatorOverrideController>(name + " Animation");
        return spell;
    }

    private static T Item<T>(string name, int id, int goldValue) where T : ItemObject
    {
        T item = Asset<T>(name);
        item.itemName = name;
        item.Id = id;
        item.goldValue = goldValue;
        item.sprite = Blank<Sprite>(name + " Sprite");
        // Only items that derive from ConsumeableItemObject get an animation controller; other
        // items get only a sprite.
        if (item is ConsumeableItemObject consumeable) consumeable.animation = Blank<AnimatorOverrideController>(name + " Animation");
        return item;
    }

    private static ArmorObject Armor(string name, int id, EquipmentType slot, int armor)
    {
        // All three armor pieces are worth 30 gold; slot and armor come from the arguments, and
        // the caller sets the resistances afterwards.
        ArmorObject item = Item<ArmorObject>(name, id, 30);
        item.subType = slot;
        item.armor = armor;
        return item;
    }

    /// <summary>Each item's Id is its position; GetItem is filled as the engine does on loading the asset.</summary>
    private static ItemDatabaseObject Database(params ItemObject[] items)
    {
        ItemDatabaseObject database = Asset<ItemDatabaseObject>("Database");
        database.Items = items;
        database.OnAfterDeserialize();
        return database;
    }

    /// <summary>A goblin with its own name and speed; the player's speed is 10.</summary>
    private static Enemy Goblinoid(string name, int speed)
    {
        // Both goblins share 8 health, evasion 10, armor 1, 60 exp and the same attack stats; only
        // name and speed differ, with the scout's 12 above and the Goblin's 5 below the player's
        // 10.
        Enemy enemy = Asset<Enemy>(name);
        enemy.sprite = Blank<Sprite>(name + " Sprite");
        enemy.EnemyName = name;
        enemy.maxHealth = 8;
        enemy.currentHealth = 8;
        enemy.evasion = 10;
        enemy.speed = speed;
        enemy.armor = 1;
        enemy.exp = 60;
        // Slash deals 3 physical at accuracy 90, and Fire Bite deals 1 physical plus 2 heat at 80.
        // Each call creates new EnemyAttack assets, so the two goblins do not share attack
        // objects.
        enemy.attack1 = Attack("Slash", 3, 0, 90);
        enemy.attack2 = Attack("Fire Bite", 1, 2, 80);
        return enemy;
    }

    private static EnemyAttack Attack(string name, int physicalDamage, int heatDamage, int accuracy)
    {
        EnemyAttack attack = Asset<EnemyAttack>(name);
        attack.atttackName = name;
        attack.physicalDamage = physicalDamage;
        attack.heatDamage = heatDamage;
        attack.accuracy = accuracy;
        attack.animation = Blank<AnimatorOverrideController>(name + " Animation");
        return attack;
    }
}
