/*
 * Checks dialogue and trade by starting a new game, walking to the trader with Play.ToTrader and
 * pressing E, then clicking through the conversation and the trade screens. Each test checks the
 * printed screen, the player's gold and inventory, and the trader's stock kept in
 * PlayerData.npcItems.
 */
using UnityEngine;
using Xunit;

/// <summary>Dialogue and trade jobs, entered by talking to the trader in the world.</summary>
public class DialogueTests
{
    private static void TalkToTrader()
    {
        Play.NewGame();
        Play.Do(Play.ToTrader);
        Play.Do("key E");
    }

    private static int Stock(ItemObject item)
    {
        // Units of the item left in the trader's stock; an item with no slot counts as 0.
        return PlayerData.Instance.npcItems.Find(slot => slot.item == item)?.amount ?? 0;
    }

    [Fact]
    public void ConversationShowsTheFirstLineThenTheLineAnAnswerPointsToAndEndReturns()
    {
        TalkToTrader();
        string first = Play.Do("show");
        Assert.Contains("NpcText: Welcome, traveller.", first);
        Assert.Contains("[Let's Trade]", first);
        Assert.Contains("[Any news?]", first);

        Assert.Contains("NpcText: Potions, the best in the land.", Play.Do("click What do you sell?", "show"));

        Play.Do("click End");
        Assert.Equal(1, Play.Scene());
        Assert.Equal(new Vector3(0f, 1f, 0f), Play.PlayerPosition());
    }

    [Fact]
    public void BuyingMovesUnitsThroughTheBasketPaysWithGoldAndTheTraderKeepsTheSmallerStock()
    {
        TalkToTrader();
        string stock = Play.Do("click Let's Trade", "click Buy", "show");
        Assert.Contains("Gold: 100", stock);
        Assert.Contains("[Mana Potion]", stock);

        // Each click moves one unit between stock and basket: one Mana Potion at 40 prices the
        // basket at 40 and takes the stock from 3 to 2, and clicking the basket entry puts it
        // back.
        Assert.Contains("Price: 40", Play.Do("click Mana Potion", "show"));
        Assert.Equal(2, Stock(GameAssets.ManaPotion));
        Assert.Contains("Price: 0", Play.Do("click Basket/Mana Potion", "show"));
        Assert.Equal(3, Stock(GameAssets.ManaPotion));

        // Three potions cost 120 against 100 gold, so Confirm is refused and neither inventory nor
        // gold changes; Cancel then gives back the units held in the basket.
        Play.Do("click Mana Potion", "click Mana Potion", "click Mana Potion");
        string refused = Play.Do("click Confirm", "show");
        Assert.Contains("You dont have enough Gold", refused);
        Assert.Contains("Price: 120", refused);
        Assert.Empty(GameAssets.ConsumableInventory.Container.Items);
        Assert.Equal(100, PlayerData.Instance.Gold);

        Assert.Contains("[Buy]", Play.Do("click Cancel", "show"));
        Assert.Equal(3, Stock(GameAssets.ManaPotion));

        // Two Health Potions cost the 50 gold spent, 100 to 50. The trader's stock of them ends at
        // 1 and stays there after leaving and talking again in scene 4.
        Play.Do("click Buy", "click Health Potion", "click Health Potion");
        Assert.Contains("Thank you for youre purchase", Play.Do("click Confirm", "show"));
        Assert.Equal(2, Play.Count(GameAssets.ConsumableInventory, GameAssets.HealthPotion));
        Assert.Equal(50, PlayerData.Instance.Gold);

        Play.Do("click End", "key E");
        Assert.Equal(4, Play.Scene());
        Assert.Equal(1, Stock(GameAssets.HealthPotion));
        Assert.Contains("Gold: 50", Play.Do("click Let's Trade", "click Buy", "show"));
    }

    [Fact]
    public void BackInTheTradePanelReturnsToTheAnswers()
    {
        TalkToTrader();

        string shown = Play.Do("click Let's Trade", "click Back", "show");

        Assert.Contains("NpcText: Do you need anything else?", shown);
        Assert.Contains("[What do you sell?]", shown);
        Assert.DoesNotContain("[Buy]", shown);
    }
}
