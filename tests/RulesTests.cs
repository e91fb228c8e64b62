/*
 * Checks the game's rules by calling ResourceManager, SaveData, Ranks, GameManager and AdManager
 * directly, with no scene or script running. FreshSave points PlayerPrefs at a new temporary path
 * and chooses a planet, so each test starts from empty save values. Later SetPlanet calls change
 * which planet's keys and tables the same calls use. The ad tests set the static counters to zero
 * first, because those counters keep their values from one test to the next.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The game's rules: coins and prices, ranks, planet access and the ad intervals.</summary>
public class RulesTests
{
    static void FreshSave(Planet.Type planet)
    {
        // A new GUID in the path keeps one test's save values out of the next test.
        PlayerPrefs.Load(Path.Combine(Path.GetTempPath(), "rocket-rules-" + System.Guid.NewGuid().ToString("N")));
        GameManager.SetPlanet(Planets.GetPlanet(planet));
    }

    [Fact]
    public void CoinsAreAddedDeductedAndCheckedOverTheSave()
    {
        FreshSave(Planet.Type.Earth);
        int reported = 0;
        // The callback receives the signed change, which is +500 for an add and −120 for a
        // deduction.
        ResourceManager.OnCoinAmountChanged = change => reported = change;

        ResourceManager.AddCoins(500);
        Assert.Equal(500, reported);
        ResourceManager.DeductCoins(120);
        Assert.Equal(-120, reported);
        // The callback is cleared so coin changes in later tests do not write into this closure.
        ResourceManager.OnCoinAmountChanged = null;

        Assert.Equal(380, SaveData.GetCoinAmount());
        Assert.Equal(380, PlayerPrefs.GetInt("CoinAmount"));
        // 500 − 120 leaves 380. A price equal to the balance is affordable, and one coin more is
        // not.
        Assert.True(ResourceManager.HasEnoughCoins(380));
        Assert.False(ResourceManager.HasEnoughCoins(381));
    }

    [Fact]
    public void NextPiecePriceFollowsThePlanetsTableAndEngineCount()
    {
        FreshSave(Planet.Type.Earth);
        Assert.Equal(100, ResourceManager.GetNextPiecePrice());
        SaveData.SaveEngineCount(9);
        Assert.Equal(1250, ResourceManager.GetNextPiecePrice());

        GameManager.SetPlanet(Planets.GetPlanet(Planet.Type.Mars));
        // Mars reads its own engine count, which is still 0, so the price comes from Mars's table.
        // Earth's count stays at 9.
        Assert.Equal(20000, ResourceManager.GetNextPiecePrice());
        Assert.Equal(9, SaveData.GetEngineCountOnPlanet(Planet.Type.Earth));

        GameManager.SetPlanet(Planets.GetPlanet(Planet.Type.Europa));
        Assert.Equal(0, ResourceManager.GetNextPiecePrice());
    }

    [Fact]
    public void RankFollowsTheColonyOfTheNextPlanet()
    {
        FreshSave(Planet.Type.Earth);
        Assert.Equal(0, Ranks.GetCurrentRank().Index);
        SaveData.SavePeopleAmountOnMars(450);
        // 450 colonists on Mars give index 3, which the rank page shows as rank number 4.
        Assert.Equal(3, Ranks.GetCurrentRank().Index);
        Assert.Equal(Ranks.LibraryMars[3], Ranks.GetRankFromPlanet(Planet.Type.Earth));

        SaveData.SavePeopleAmountOnEuropa(1000);
        GameManager.SetPlanet(Planets.GetPlanet(Planet.Type.Mars));
        // On Mars the rank is taken from Europa's colony of 1000.
        Assert.Equal("Mission Operator", Ranks.GetCurrentRank().Title);
        Assert.Null(Ranks.GetRankFromPlanet(Planet.Type.Europa));
    }

    [Fact]
    public void ColonistsThatReachTheNextRankLeaveARankUpWaiting()
    {
        FreshSave(Planet.Type.Earth);
        SaveData.SavePeopleAmountOnMars(280);
        Assert.False(Ranks.GotRankUp(19));
        // 280 + 20 reaches the 300 requirement, while 280 + 19 = 299 does not.
        Assert.True(Ranks.GotRankUp(20));

        ResourceManager.AddPeopleOnMars(19, ResourceManager.AddStyle.SaveNoAnimation);
        Assert.False(SaveData.IsNewRankWaiting());
        // Only the add that crosses the requirement sets the waiting flag, so the first add of 19
        // leaves it unset.
        ResourceManager.AddPeopleOnMars(1, ResourceManager.AddStyle.SaveNoAnimation);
        Assert.True(SaveData.IsNewRankWaiting());
        Assert.Equal(300, ResourceManager.CurrentPeopleInMars);

        SaveData.SavePeopleAmountOnMars(20000);
        // 20000 is already above the top requirement of 10000, so no further rank can follow.
        Assert.False(Ranks.GotRankUp(1000));
    }

    [Fact]
    public void PlanetsOpenByEnginesAndColonists()
    {
        FreshSave(Planet.Type.Earth);
        Assert.False(GameManager.IsPlanetEnabled(Planet.Type.Mars));
        SaveData.SaveEngineCount(9);
        Assert.True(GameManager.IsPlanetEnabled(Planet.Type.Mars));

        Assert.False(GameManager.IsPlanetAccessible(Planet.Type.Mars));
        Assert.False(GameManager.IsPlanetEnabled(Planet.Type.Europa));
        SaveData.SavePeopleAmountOnMars(50);
        // The same 50 colonists that open access to Mars also enable Europa.
        Assert.True(GameManager.IsPlanetAccessible(Planet.Type.Mars));
        Assert.True(GameManager.IsPlanetEnabled(Planet.Type.Europa));

        GameManager.SetPlanet(Planets.GetPlanet(Planet.Type.Mars));
        // This count of 5 is saved under Mars's key, and Mars stays enabled.
        SaveData.SaveEngineCount(5);
        Assert.True(GameManager.IsPlanetEnabled(Planet.Type.Mars));
    }

    [Fact]
    public void RewardedOptionAndInterstitialComeEveryThirdTimeAndAWatchedVideoRestartsTheCount()
    {
        FreshSave(Planet.Type.Earth);
        AdManager.InitializeHeyZap();
        AdManager.RewardAdTimes = 0;
        AdManager.InterstitialTimes = 0;
        // With the counter at zero, only the third of four calls returns true.
        Assert.Equal(new[] { false, false, true, false }, new[] {
            AdManager.ShouldShowRewardedVideoOption(), AdManager.ShouldShowRewardedVideoOption(),
            AdManager.ShouldShowRewardedVideoOption(), AdManager.ShouldShowRewardedVideoOption() });

        int shown = Heyzap.HZInterstitialAd.InterstitialsShown;
        AdManager.ShowInterstitial();
        AdManager.ShowInterstitial();
        Assert.Equal(shown, Heyzap.HZInterstitialAd.InterstitialsShown);
        AdManager.ShowInterstitial();
        // Only the third interstitial request reaches the ad layer.
        Assert.Equal(shown + 1, Heyzap.HZInterstitialAd.InterstitialsShown);

        int success = 0, failed = 0;
        AdManager.OnRewardedAdSuccess = () => success++;
        AdManager.OnRewardedAdFailed = () => failed++;
        AdManager.ShowInterstitial();
        AdManager.FetchRewardedVideo();
        // The fetched video is shown once and reports success. The second show has no video left,
        // so it reports failure.
        AdManager.ShowRewardedVideo();
        AdManager.ShowRewardedVideo();
        AdManager.RemoveCallbacks();
        Assert.Equal((1, 1), (success, failed));
        // The fourth interstitial call had raised its counter, and the watched video sets both
        // counters back to zero.
        Assert.Equal((0, 0), (AdManager.InterstitialTimes, AdManager.RewardAdTimes));
    }

    [Fact]
    public void PromoSquareShowsEverySecondCallOffAndroidOnWideScreens()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        AdManager.KetchappSquareTimes = 0;
        KetchappPromo.RemoveKetchappSquare();
        // Off Android the square appears only on every second call.
        AdManager.ShowKetchappSquare();
        Assert.False(KetchappPromo.SquareShowing);
        AdManager.ShowKetchappSquare();
        Assert.True(KetchappPromo.SquareShowing);

        KetchappPromo.RemoveKetchappSquare();
        Application.platform = RuntimePlatform.Android;
        AdManager.ShowKetchappSquare();
        AdManager.ShowKetchappSquare();
        // On Android neither call shows the square.
        Assert.False(KetchappPromo.SquareShowing);
    }
}
