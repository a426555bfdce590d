/*
 * Builds the battle screen on a new canvas and hands every UI object to one Battle component
 * through its public fields, so Battle reaches its whole interface through those fields. Each
 * button calls a Battle method directly. The magic and item windows, the action text panel and the
 * three animation objects start inactive, and the spell and item button prefabs sit under an
 * inactive holder.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 2, battle: the Battle component with its texts, animations, buttons and windows.</summary>
public static class BattleScene
{
    public static void Build()
    {
        Transform prefabs = Game.Prefabs();
        GameObject canvas = Game.Canvas();
        Battle battle = canvas.AddComponent<Battle>();
        Transform c = canvas.transform;

        battle.enemyNameUI = Game.Label("EnemyName", c).gameObject;
        battle.enemyHealthUI = Game.Label("EnemyHealth", c).gameObject;
        battle.playerHealthUI = Game.Label("PlayerHealth", c).gameObject;
        battle.manaUI = Game.Label("Mana", c).gameObject;
        battle.enemySprite = Game.Panel("EnemySprite", c);
        // This panel gets only an Image and no Animator; enemy animation plays on the separate
        // EnemySpriteAnimation object.
        battle.enemySprite.AddComponent<Image>();
        battle.enemySpriteAnimation = Animation("EnemySpriteAnimation", c);
        battle.playerSpriteAnimation = Animation("PlayerSpriteAnimation", c);
        battle.itemAnimation = Animation("ItemAnimation", c);
        battle.attackAnimation = GameAssets.AttackAnimation;

        battle.actionTextPanel = Game.Panel("ActionTextPanel", c, false);
        battle.actionText = Game.Label("ActionText", battle.actionTextPanel.transform).gameObject;

        battle.buttons = Game.Panel("Buttons", c);
        Game.Button("Attack", battle.buttons.transform, battle.AttackButton);
        Game.Button("Magic", battle.buttons.transform, battle.MagicButton);
        Game.Button("Items", battle.buttons.transform, battle.ItemWindowButton);
        Game.Button("Escape", battle.buttons.transform, battle.Escape);

        battle.magicWindow = Game.Panel("MagicWindow", c, false);
        battle.panelToAttachSpellButtonsTo = Game.Panel("SpellList", battle.magicWindow.transform);
        // Both windows carry a button named Back, so a typed click must name the parent, as in
        // MagicWindow/Back or ItemWindow/Back.
        Game.Button("Back", battle.magicWindow.transform, battle.MagicBackButton);
        battle.spellButtonPrefab = Game.TextButtonPrefab("SpellButton", prefabs);

        battle.itemWindow = Game.Panel("ItemWindow", c, false);
        battle.itemPanel = Game.Panel("ItemList", battle.itemWindow.transform);
        Game.Button("Back", battle.itemWindow.transform, battle.ItemsBackButton);
        battle.itemButtonPrefab = Game.ItemButtonPrefab(prefabs);
    }

    /// <summary>
    /// Makes an inactive panel whose only component is an Animator.
    /// </summary>
    private static GameObject Animation(string name, Transform parent)
    {
        GameObject go = Game.Panel(name, parent, false);
        go.AddComponent<Animator>();
        return go;
    }
}
