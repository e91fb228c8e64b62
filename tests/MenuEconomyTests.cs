/*
 * Plays the main menu's economy and checks what each purchase costs and changes: rocket stages,
 * passenger seats, customization items and the gacha draw. Each test opens a Play past both
 * tutorials, scripts taps, holds and swipes, then reads the coins and counts that Run's state and
 * texts commands report, together with the live Rocket, the menu pages and the saved PlayerPrefs.
 * Prices and counts come from the starting preferences, so each expected number traces back to the
 * prefs string given to Start.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu economy through the start: stages, passengers, customization and gacha.</summary>
public class MenuEconomyTests
{
    /// <summary>
    /// Marks both tutorials as seen, so a fresh Play opens straight on the menu.
    /// </summary>
    const string Menu = "i|TutorialShown|1\ni|MarsTutorialShown|1\n";
    /// <summary>
    /// Expression-bodied, so each read fetches the current instance and follows whichever Play is
    /// running.
    /// </summary>
    static Rocket Rocket => Rocket.Instance;
    static MainPage Main => IngameUIManager.Instance.MainPage;

    /// <summary>
    /// The 2 s wait lets the menu finish starting before a test acts.
    /// </summary>
    static Play Start(string prefs)
    {
        var play = new Play(prefs: Menu + prefs);
        play.Run("wait 2");
        return play;
    }

    /// <summary>
    /// Four item names minus the one passed in; null keeps all four.
    /// </summary>
    static string[] Owned(string except) => new[] { "Default", "Monkey", "Shuttle", "Retro" }.Where(n => n != except).ToArray();

    /// <summary>
    /// Checks the worn item's name, the capsule model whose name starts with "Capsule" plus the
    /// item, and each engine's colour, which cycles through the item's colours: with 5 engines and
    /// 2 colours, the engines take colours 0, 1, 0, 1, 0.
    /// </summary>
    static void AssertWears(string item)
    {
        var worn = Rocket.CurrentItem;
        Assert.Equal(item, worn.Name);
        Assert.StartsWith("Capsule" + item, Rocket.EngineTop.m_topModel.name);
        for (int i = 0; i < Rocket.Engines.Count; i++)
            Assert.Equal(worn.EngineColors[i % worn.EngineColors.Length], Rocket.Engines[i].m_scaleRenderer.material.color);
    }

    [Fact]
    public void BuyingAStageChargesTheTablePriceAndRebuildsOneStageTaller()
    {
        using (var play = Start("i|CoinAmount|5000\n"))
        {
            float top = Rocket.EngineTop.transform.position.y;
            string output = play.Run("click ButtonAddPiece\nstate\ntexts");
            // The rocket starts with 5 stages; the sixth costs 100, taking 5000 to 4900.
            Assert.Contains("coins 4900 | engines 6", output);
            Assert.Contains("EnginePieceCountText: 你拥有 6 个阶段", output);
            // The next price shown is indexed by the new stage count, here PiecePricesEarth[6].
            Assert.Contains("AddPiecePriceText: " + Constants.PiecePricesEarth[6], output);
            Assert.Equal(6, Rocket.Engines.Count);
            Assert.True(Rocket.EngineTop.transform.position.y > top + 1f);
        }
    }

    [Fact]
    public void StagesStayWithTooFewCoinsAndStopAtAFullRocket()
    {
        using (var play = Start("i|CoinAmount|99\n"))
        {
            string output = play.Run("texts\nclick ButtonAddPiece");
            Assert.Contains("NextPiecePriceText: 100", output);
            Assert.Contains("no active element named ButtonAddPiece", output);
            // Called directly, past the hidden button, to show that the method itself refuses when
            // coins are short.
            Main.m_addPieceButton.GetComponent<ButtonAddPiece>().AddPiece();
            Assert.Contains("coins 99 | engines 5", play.Run("state"));
            Assert.Equal(5, Rocket.Engines.Count);
        }

        // The last stage fills the setup: neither button nor price is left, and a later coin
        // change (a seat bought) still reads the next price without running off the table.
        int last = Rocket.EngineSetup.Length - 1;
        // Coins are the last stage's price plus 10; after it, one seat at 1 leaves 9 coins and 2
        // people.
        using (var play = Start($"i|CoinAmount|{Constants.PiecePricesEarth[last] + 10}\ni|EngineCount|{last}\n"))
        {
            string output = play.Run("click ButtonAddPiece\nclick ButtonAddPeople\nstate\ntexts");
            Assert.Contains($"coins 9 | engines {last + 1} | planet Earth | people in rocket 2", output);
            Assert.DoesNotContain("PiecePriceText", output);
            Assert.False(Main.m_addPieceButton.activeSelf);
        }
    }

    [Fact]
    public void PassengersBuySeatsAtARisingPriceAndWalkIntoTheRocket()
    {
        using (var play = Start("i|CoinAmount|100\ni|EngineCount|9\n"))
        {
            // Seats cost 1 and then 2, so 100 becomes 97, 1 person becomes 3 and the next seat
            // shows 3.
            string output = play.Run("click ButtonAddPeople\nclick ButtonAddPeople\nstate\ntexts");
            Assert.Contains("coins 97 | engines 9 | planet Earth | people in rocket 3", output);
            Assert.Contains("PeoplePriceText: 3", output);

            var spawns = RocketTower.Instance.m_bridges.Select(b => b.m_peopleSpawnerPos.position.x).ToArray();
            var people = Object.FindObjectsOfType<PeoplePerson>();
            Assert.Equal(2, people.Length);
            Assert.All(people, p => Assert.Contains(p.transform.parent, RocketTower.Instance.m_bridges.Select(b => b.transform)));
            // Just spawned, each passenger is on a bridge and at most 0.2 past the furthest spawn
            // point.
            Assert.All(people, p => Assert.InRange(p.transform.position.x, spawns.Min(), spawns.Max() + 0.2f));

            // After 6 s every passenger has walked in and been removed, while the count stays at
            // 3.
            play.Run("wait 6");
            Assert.Empty(Object.FindObjectsOfType<PeoplePerson>());
            Assert.Contains("people in rocket 3", play.Run("state"));
        }
    }

    [Fact]
    public void SeatsOpenWithTheNinthStageRiseByThePlanetsCostAndStopWithoutCoins()
    {
        using (var play = Start("i|CoinAmount|753\ni|EngineCount|8\n"))
        {
            // With 8 stages the seat button is still hidden; the ninth stage opens it.
            Assert.Contains("no active element named ButtonAddPeople", play.Run("click ButtonAddPeople"));
            string output = play.Run("click ButtonAddPiece\nclick ButtonAddPeople\nclick ButtonAddPeople\nclick ButtonAddPeople\nstate\ntexts");
            // 750 for the stage, then seats at 1 and 2; the third at 3 is refused.
            Assert.Contains("coins 0 | engines 9 | planet Earth | people in rocket 3", output);
            Assert.Contains("PeoplePriceTextLocked: 3", output);
        }

        // Held down for 0.7 s, the button buys once, then after 0.225 s and every 0.125 s: 3 more.
        using (var play = Start("i|CoinAmount|1000\ni|EngineCount|9\n"))
        {
            play.Run("down ButtonAddPeople\nwait 0.7\nup ButtonAddPeople\nwait 1");
            // One person at the start plus four bought while the button was held makes 5.
            Assert.Equal(5, ResourceManager.CurrentPeopleInRocket);
        }

        using (var play = Start("i|CoinAmount|100\ni|CurrentPlanet|1\ni|PeopleAmount|60\n"))
        {
            // Mars steps by 10: seats at 10 and 20 take 100 to 70, and the next seat shows 30.
            string output = play.Run("wait 1\nclick ButtonAddPeople\nclick ButtonAddPeople\nstate\ntexts");
            Assert.Contains("coins 70 | engines 5 | planet Mars | people in rocket 3", output);
            Assert.Contains("PeoplePriceText: 30", output);
        }
    }

    [Fact]
    public void CustomizationListsEveryItemAppliesAnOwnedOneAndRemembersIt()
    {
        string saved;
        using (var play = Start("i|OwnsItem-Shuttle|1\n"))
        {
            string output = play.Run("click ButtonOpenCustomizationPage\nwait 1\ntexts");
            foreach (var name in Owned(null)) Assert.Contains("ItemNameText: " + name, output);
            // Splitting on a label gives one more piece than the label occurs: two items show as
            // owned (Default and Shuttle) and two as locked.
            Assert.Equal(2, output.Split("ItemOwnedText").Length - 1);
            Assert.Equal(2, output.Split("ItemLockedText").Length - 1);

            play.Run("click ButtonItemShuttle\nwait 0.5");
            AssertWears("Shuttle");
            Assert.Equal(5, Rocket.Engines.Count);

            play.Run("swipe right\nwait 1");
            Assert.False(IngameUIManager.Instance.CustomizationPage.IsOpen);
            Assert.Contains("TapToStartText", play.Run("texts"));
            // Saves the prefs and reads the file back; a new Play started from that text must
            // still wear Shuttle.
            PlayerPrefs.Save();
            saved = File.ReadAllText(Path.Combine(play.Data, "PlayerPrefs.txt"));
        }
        using (var play = new Play(prefs: saved))
        {
            play.Run("wait 2");
            AssertWears("Shuttle");
        }
    }

    [Fact]
    public void LockedItemsAndLeftSwipesChangeNothing()
    {
        // The saved item name matches nothing, so the rocket starts in Default.
        using (var play = Start("s|LastUsedItem|Nowhere\n"))
        {
            // A saved name that matches no item falls back to the first, Default.
            AssertWears("Default");
            // Tapping locked Monkey only selects it, and a left swipe keeps the page open; neither
            // changes the worn item or the saved name.
            string output = play.Run("click ButtonOpenCustomizationPage\nwait 1\nclick ButtonItemMonkey\nswipe left\nwait 1\ntexts");
            AssertWears("Default");
            Assert.Contains("ItemSelectedText", output);
            Assert.True(IngameUIManager.Instance.CustomizationPage.IsOpen);
            Assert.Equal("Nowhere", PlayerPrefs.GetString("LastUsedItem"));
            Assert.Contains("TapToStartText", play.Run("key Escape\nwait 1\ntexts"));
        }
    }

    [Fact]
    public void GachaWinsTheLockedItemAndPutsItOnTheRocket()
    {
        // Every item but Retro is owned, so the one draw can only give Retro.
        string owned = string.Concat(Owned("Retro").Select(n => $"i|OwnsItem-{n}|1\n"));
        using (var play = Start("i|CoinAmount|1000\n" + owned))
        {
            // On a screen-space canvas, which sits at the screen's centre, the scrolling text
            // keeps its place; closed during its appear clip, the overlay leaves the camera on.
            var gacha = Object.FindObjectOfType<GachaPage>();
            // Moves the canvas root to where a screen-space canvas would sit, the screen's centre,
            // before the page opens.
            gacha.transform.root.position = new Vector3(540, 960, 0);
            play.Run("click ButtonOpenCustomizationPage\nwait 1\nclick ButtonOpenGachaPage\nwait 1");
            // Picks the direct child text, not the copy nested under it.
            var text = gacha.m_loopingText.GetComponentsInChildren<UnityEngine.UI.Text>().First(t => t.transform.parent == gacha.m_loopingText.transform);
            Assert.Equal(0, text.GetComponent<RectTransform>().anchoredPosition.x);
            // It scrolls up, so the clone below it rises into its place before the loop starts over.
            Assert.InRange(text.GetComponent<RectTransform>().anchoredPosition.y, 1f, 99f);
            // The second open is closed at once, still inside its appear clip, and the gacha
            // camera must stay active.
            play.Run("click ButtonCloseGachaPage\nwait 1\nclick ButtonOpenGachaPage\nclick ButtonCloseGachaPage\nwait 1");
            Assert.True(gacha.m_camera.activeSelf);

            // Two taps charge only once: one draw at 400 takes 1000 to 600.
            string output = play.Run("click ButtonOpenCustomizationPage\nwait 1\nclick ButtonOpenGachaPage\nwait 1\ntexts\nclick ButtonBuyGacha\nclick ButtonBuyGacha\nstate");
            Assert.Contains("GachaPriceText: 400", output);
            Assert.Contains("coins 600", output);
            Assert.Equal(1, PlayerPrefs.GetInt("OwnsItem-Retro"));

            // Seven seconds let the draw finish, put the item on the rocket, save it as the last
            // used item and close the customization page.
            play.Run("wait 7");
            AssertWears("Retro");
            Assert.Equal("Retro", PlayerPrefs.GetString("LastUsedItem"));
            Assert.False(IngameUIManager.Instance.CustomizationPage.IsOpen);
            Assert.Contains("coins 600", play.Run("state"));
        }
    }

    [Fact]
    public void GachaDrawsOnlyLockedItemsUntilAllOutAndNeedsItsPrice()
    {
        using (var play = Start("i|CoinAmount|1600\n"))
        {
            var won = new System.Collections.Generic.List<string>();
            // Draws come in random order, so the three names are sorted before they are compared.
            for (int i = 0; i < 3; i++)
            {
                play.Run("click ButtonOpenCustomizationPage\nwait 1\nclick ButtonOpenGachaPage\nwait 1\nclick ButtonBuyGacha\nwait 7");
                won.Add(Rocket.CurrentItem.Name);
            }
            Assert.Equal(new[] { "Monkey", "Retro", "Shuttle" }, won.OrderBy(n => n));

            string output = play.Run("click ButtonOpenCustomizationPage\nwait 1\nclick ButtonOpenGachaPage\nwait 1\ntexts\nclick ButtonBuyGacha\nwait 7\nstate");
            Assert.Contains("GachaAllOutText: ALL ITEMS OWNED", output);
            Assert.DoesNotContain("GachaPriceText", output);
            // Three draws at 400 take 1600 to 400; with every item owned, the fourth costs
            // nothing.
            Assert.Contains("coins 400", output);
        }

        using (var play = Start("i|CoinAmount|399\n"))
        {
            // 399 is one short of the 400 price, so the button stays locked and the rocket keeps
            // Default.
            string output = play.Run("click ButtonOpenCustomizationPage\nwait 1\nclick ButtonOpenGachaPage\nwait 1\ntexts\nclick ButtonBuyGacha\nwait 7\nstate");
            Assert.Contains("GachaPriceTextLocked: 400", output);
            Assert.Contains("coins 399", output);
            AssertWears("Default");
        }

        // Dragging off the pressed button cancels the purchase.
        using (var play = Start("i|CoinAmount|400\n"))
        {
            // An up with no element counts as releasing off the button, so no draw is bought.
            play.Run("click ButtonOpenCustomizationPage\nwait 1\nclick ButtonOpenGachaPage\nwait 1\ndown ButtonBuyGacha\nup");
            Assert.Contains("coins 400", play.Run("wait 7\nstate"));
        }
    }
}
