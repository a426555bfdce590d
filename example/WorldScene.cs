/*
 * Builds the world scene from a few helpers. Solid puts blocking objects on one layer, and the
 * player's movement mask checks against that layer. Interactive fits an object with a GUID, a
 * trigger and an Interactable, and returns its UnityEvent so the caller can wire handlers to it.
 * Enemy assembles an enemy together with its nested triggers.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 1, world: a walled room of 9 by 5 cells. The player enters at (0,0); the trader stands
/// at (0,2), the chest at (2,1) and the torch at (4,1), each faced from the cell below; a potion
/// lies at (6,0); a goblin waits at (8,4) and a spawner at (3,4) adds a faster goblin scout on
/// the first load.
/// </summary>
public static class WorldScene
{
    public const int BlockingLayer = 8;

    public static void Build()
    {
        Transform prefabs = Game.Prefabs();
        GameObject entrance = new GameObject("EntrancePoint");

        GameObject player = new GameObject("Player");
        player.tag = "Player";
        GameObject movePoint = new GameObject("MovePoint");
        movePoint.transform.SetParent(player.transform, false);
        MovementController movement = player.AddComponent<MovementController>();
        movement.movePoint = movePoint.transform;
        // Setting bit 8 gives the mask 256, so only objects on BlockingLayer, which Solid
        // produces, stop the player.
        movement.whatStopsMovement = 1 << BlockingLayer;
        WorldPlayer worldPlayer = player.AddComponent<WorldPlayer>();
        worldPlayer.entrancePoint = entrance;
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);

        // The loops run x from -1 to 9 and y from -1 to 5 but place walls only on the border, so
        // 11 × 7 − 9 × 5 = 32 walls ring the 9 by 5 floor.
        for (int x = -1; x <= 9; x++)
        {
            for (int y = -1; y <= 5; y++)
            {
                if (x == -1 || x == 9 || y == -1 || y == 5) Solid("Wall", x, y);
            }
        }

        GameObject chest = Solid("Chest", 2, 1);
        chest.AddComponent<Animator>();
        Container container = chest.AddComponent<Container>();
        // Each of the eight stacks gets its own fixed ID string; the potion stack holds 2 and each
        // of the others holds 1.
        container.Items.Add(Slot(GameAssets.HealthPotion, 2, "chest-health-potion"));
        container.Items.Add(Slot(GameAssets.FireScroll, 1, "chest-fire-scroll"));
        container.Items.Add(Slot(GameAssets.Sword, 1, "chest-sword"));
        container.Items.Add(Slot(GameAssets.Axe, 1, "chest-axe"));
        container.Items.Add(Slot(GameAssets.Shield, 1, "chest-shield"));
        container.Items.Add(Slot(GameAssets.Helmet, 1, "chest-helmet"));
        container.Items.Add(Slot(GameAssets.BodyArmor, 1, "chest-body-armor"));
        container.Items.Add(Slot(GameAssets.Boots, 1, "chest-boots"));
        // Key E at the chest calls container.OpenContainer; the torch and trader below are wired
        // the same way to their own handlers.
        Interactive(chest, "6f1c2a4e-0d1b-4c39-9a57-3e1f0b6c2a01", playerLookDirection.up).AddListener(container.OpenContainer);

        GameObject torch = Solid("Torch", 4, 1);
        torch.AddComponent<Animator>();
        Torch torchScript = torch.AddComponent<Torch>();
        // The TorchLight label starts inactive with the text burning, so Show lists it only after
        // something activates it.
        Game.Label("TorchLight", torch.transform, "burning").gameObject.SetActive(false);
        Interactive(torch, "0b9e7d52-5a3c-4f8e-8d21-7c4a9e3b5f02", playerLookDirection.up).AddListener(torchScript.ActivateTorch);

        // The potion is not built with Solid, so it has no box collider and stays on the default
        // layer; the player can step onto its cell, and its direction is middle rather than up.
        GameObject potion = new GameObject("HealthPotionItem");
        potion.transform.position = new Vector3(6f, 0f, 0f);
        potion.AddComponent<Text>().text = "Health Potion";
        WorldItem worldItem = potion.AddComponent<WorldItem>();
        worldItem.itemData = GameAssets.HealthPotion;
        Interactive(potion, "9d4f3b71-2e6a-4c8d-b0f5-1a7e2c9d4e03", playerLookDirection.middle).AddListener(worldItem.PickUp);

        GameObject trader = Solid("Trader", 0, 2);
        trader.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Trader Portrait" };
        NPC npc = trader.AddComponent<NPC>();
        npc.dialogueOptions = GameAssets.TraderDialogue;
        // The trader stocks 3 Health Potions and 3 Mana Potions, each slot built from the item's
        // Id and asset.
        npc.Items.Add(new InventorySlot(GameAssets.HealthPotion.Id, GameAssets.HealthPotion, 3, "trader-health-potion"));
        npc.Items.Add(new InventorySlot(GameAssets.ManaPotion.Id, GameAssets.ManaPotion, 3, "trader-mana-potion"));
        var talk = Interactive(trader, "3a8c6e14-7b2d-4f90-a6c3-5d9e1f2b7a04", playerLookDirection.up);
        talk.AddListener(npc.getDialogueOptions);
        // UnityEvent calls listeners in the order they were added, so npc.getDialogueOptions runs
        // before worldPlayer.Talk on every interaction.
        talk.AddListener(worldPlayer.Talk);

        Enemy("Goblin", GameAssets.Goblin, null, new Vector3(8f, 4f, 0f), "c57e2b90-4d1a-4e6f-8b3c-2f9a7d1e6b05");
        // Built under the inactive holder, the scout serves only as a template, and the spawner
        // placed at (3,4) holds it as its enemy.
        GameObject enemyPrefab = Enemy("SpawnedGoblin", GameAssets.GoblinScout, prefabs, new Vector3(0f, 0f, 0f), null);
        GameObject spawnerObject = new GameObject("EnemySpawner");
        spawnerObject.transform.position = new Vector3(3f, 4f, 0f);
        EnemySpawner spawner = spawnerObject.AddComponent<EnemySpawner>();
        spawner.enemy = enemyPrefab;
        new GameObject("SpawnController").AddComponent<SpawnController>().spawnerList.Add(spawner);

        GameObject canvas = Game.Canvas();
        WorldUI worldUI = canvas.AddComponent<WorldUI>();
        worldUI.addedItemPanel = Game.Panel("AddedItemPanel", canvas.transform, false);
        GameObject addedItem = Game.Panel("AddedItem", prefabs);
        Game.Label("ItemName", addedItem.transform);
        Game.Panel("Icon", addedItem.transform).AddComponent<Image>();
        Game.Label("Amount", addedItem.transform);
        worldUI.addedItemPrefab = addedItem;
        Game.Button("Status", canvas.transform, worldPlayer.StatusButton);
    }

    /// <summary>An object on the blocking layer that fills its cell.</summary>
    private static GameObject Solid(string name, int x, int y)
    {
        GameObject go = new GameObject(name);
        go.layer = BlockingLayer;
        go.transform.position = new Vector3(x, y, 0f);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    private static GameObject Trigger(GameObject go, float radius)
    {
        CircleCollider2D trigger = go.AddComponent<CircleCollider2D>();
        trigger.isTrigger = true;
        trigger.radius = radius;
        return go;
    }

    private static ContainerSlot Slot(ItemObject item, int amount, string uniqueID)
    {
        return new ContainerSlot(item, amount) { uniqueID = uniqueID };
    }

    /// <summary>
    /// Gives the object its fixed GUID, a trigger that reaches the four cells beside it, and an
    /// Interactable on key E; returns the action to wire.
    /// </summary>
    private static UnityEngine.Events.UnityEvent Interactive(GameObject go, string guid, playerLookDirection direction)
    {
        UniqueID id = go.GetComponent<UniqueID>() ?? go.AddComponent<UniqueID>();
        // Reflection writes the fixed string into the private objectGUID field, so the object gets
        // the same ID each time the scene is built.
        Game.SetSerialized(id, "objectGUID", guid);
        // With radius 0.7 and the player's 0.8 box (half-width 0.4), a neighbour one unit away
        // overlaps at 0.7 + 0.4 = 1.1, which is at least 1. A diagonal cell's nearest box corner
        // lies about 0.85 away, beyond 0.7.
        Interactable interactable = Trigger(go, 0.7f).AddComponent<Interactable>();
        interactable.interactKey = KeyCode.E;
        interactable.direction = direction;
        return interactable.interactAction;
    }

    /// <summary>
    /// An enemy with its asset: solid body, children detection trigger, attack trigger (smaller)
    /// and the hidden detection text. Without a guid its UniqueID makes one.
    /// </summary>
    private static GameObject Enemy(string name, Enemy asset, Transform parent, Vector3 position, string guid)
    {
        GameObject enemy = new GameObject(name);
        // A null parent leaves the enemy at the root, and the position is set afterwards in world
        // space, so the enemy lands at the given point in both cases.
        enemy.transform.SetParent(parent, false);
        enemy.transform.position = position;
        enemy.tag = "Enemy";
        enemy.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        WorldEnemy worldEnemy = enemy.AddComponent<WorldEnemy>();
        worldEnemy.enemy = asset;
        if (guid != null) Game.SetSerialized(enemy.GetComponent<UniqueID>(), "objectGUID", guid);
        enemy.AddComponent<EnemyMovement>();

        GameObject detection = new GameObject("DetectionRadius");
        detection.transform.SetParent(enemy.transform, false);
        Trigger(detection, 2f).AddComponent<DetectionRadiusTrigger>();
        GameObject attack = new GameObject("AttackRadius");
        attack.transform.SetParent(enemy.transform, false);
        // Against the 0.8 player box, the attack trigger reaches 1.2 + 0.4 = 1.6 units along an
        // axis and detection reaches 2.4. Attack therefore covers adjacent cells, and detection
        // also covers cells two away.
        Trigger(attack, 1.2f).AddComponent<AttackRadius>();

        Text text = Game.Label(name + "DetectionText", enemy.transform, "!");
        text.transform.localPosition = new Vector3(1.08f, -1.65f, 0f);
        text.gameObject.SetActive(false);
        worldEnemy.detectionText = text.gameObject;
        return enemy;
    }
}
