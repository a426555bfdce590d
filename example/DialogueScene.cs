/*
 * Builds the dialogue screen: one DialogueManager receives every panel, label and prefab through
 * its fields, and each button calls one of its methods. The answer panel is visible from the
 * start. The trade panel and the buy window nested inside it begin inactive, so the buy window
 * shows only while both are active.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 4, dialogue and trade: the DialogueManager with its answer, trade and buy panels.</summary>
public static class DialogueScene
{
    public static void Build()
    {
        Transform prefabs = Game.Prefabs();
        GameObject canvas = Game.Canvas();
        DialogueManager dialogue = canvas.AddComponent<DialogueManager>();
        Transform c = canvas.transform;

        dialogue.npcSprite = Game.Panel("NpcSprite", c).AddComponent<Image>();
        dialogue.textBox = Game.Label("NpcText", c);

        dialogue.dialogueAnswerPanel = Game.Panel("DialogueAnswerPanel", c);
        dialogue.buttonPanel = Game.Panel("Answers", dialogue.dialogueAnswerPanel.transform);
        Game.Button("End", dialogue.dialogueAnswerPanel.transform, dialogue.EndDialogue);
        GameObject answer = Game.TextButtonPrefab("AnswerButton", prefabs);
        // The answer prefab carries a DialogueButton beside its Button, and the manager keeps the
        // Button component rather than the GameObject.
        answer.AddComponent<DialogueButton>();
        dialogue.buttonPrefab = answer.GetComponent<Button>();

        dialogue.tradePanel = Game.Panel("TradePanel", c, false);
        dialogue.tradeButtonsPanel = Game.Panel("TradeButtons", dialogue.tradePanel.transform);
        Game.Button("Buy", dialogue.tradeButtonsPanel.transform, dialogue.OpenBuyButton);
        Game.Button("Back", dialogue.tradeButtonsPanel.transform, dialogue.BackButton);

        dialogue.buyWindow = Game.Panel("BuyWindow", dialogue.tradePanel.transform, false);
        Transform b = dialogue.buyWindow.transform;
        dialogue.goldCountBuy = Game.Label("Gold", b);
        dialogue.itemPriceBuy = Game.Label("Price", b, "0");
        // Trader stock and basket both use the item prefab, so one item name can appear twice; a
        // typed click then needs TraderItems/ or Basket/ before the name.
        dialogue.buyNpcItemPanel = Game.Panel("TraderItems", b);
        dialogue.buyPlayerItemPanel = Game.Panel("Basket", b);
        Game.Button("Cancel", b, dialogue.CancelBuyButton);
        Game.Button("Confirm", b, dialogue.ConfirmBuyButton);
        dialogue.itemButtonPrefab = Game.ItemButtonPrefab(prefabs);
    }
}
