/*
 * Plays the game through scripted input and checks the daily spinner, the ads shown around game
 * over, the no-ads purchase and the settings page. Each test opens a Play from saved preferences,
 * drives it with Run scripts of clicks, swipes, keys and waits, and checks the text that Run
 * returns together with the app's static counters and saved data. Ad counters and the purchase
 * switch are process-wide statics, so a test that relies on them resets them before it opens its
 * Play or restores them when it is done.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Spinner, ads on game over, no ads, settings.</summary>
public class AdsStoreSettingsTests
{
    /// <summary>
    /// Presses ignition and waits 9 s, which the tests use to reach game over; Restart then returns
    /// to the menu.
    /// </summary>
    const string Crash = "click ButtonStartIgnition\nwait 9\n";
    const string Restart = "click ButtonRestart\nwait 3\n";

    /// <summary>
    /// Takes the last "name: digits" match, so when one output holds several texts dumps, the
    /// latest value wins.
    /// </summary>
    static int Number(string output, string text) =>
        int.Parse(Regex.Matches(output, text + @":\s+(\d+)").Last().Groups[1].Value);

    /// <summary>The ad counters are the app's statics; a launch starts them at zero.</summary>
    static void FreshAdCounts()
    {
        // These statics outlive a Play, so without this reset the "every third game over" count
        // would carry over from earlier tests.
        AdManager.RewardAdTimes = 0;
        AdManager.InterstitialTimes = 0;
        AdManager.KetchappSquareTimes = 0;
    }

    /// <summary>The saved sound setting and every source's mute state agree with it.</summary>
    static void SoundIs(bool on)
    {
        var sources = Object.FindObjectsOfType<AudioSource>();
        // Without this check, Assert.All would pass on an empty scene and prove nothing about
        // muting.
        Assert.NotEmpty(sources);
        Assert.All(sources, s => Assert.Equal(!on, s.mute));
        Assert.Equal(on, SaveData.AudioEnabled());
    }

    [Fact]
    public void FirstLaunchSpinPaysThePrizeTimesTheWatchedBonusMultiplierAndRestartsTheTimer()
    {
        using (var play = new Play(prefs: "i|EngineCount|7\ni|TutorialShown|1\n"))
        {
            Assert.Contains("FreeSpinText: FREE SPIN!", play.Run("wait 2\ntexts"));
            // The back key does not close the page while the wheel spins.
            int prize = Number(play.Run("click SpinnerOpenButton\nwait 1.5\nswipe right\nwait 1\nkey Escape\nwait 7\ntexts"), "SpinnerPrizeText");
            string bonus = play.Run("click ButtonActivateSpinThroughVideo\nwait 1.5\nswipe left\nwait 8\ntexts");
            Assert.Contains("rewarded video; it is watched to the end", bonus);
            int total = Number(bonus, "SpinnerPrizeText");
            // The bonus pays a whole multiple of the prize: for example, a prize of 40 and a total
            // of 200 give 200 / 40 = 5, which is one of the allowed multipliers.
            Assert.True(prize > 0 && total % prize == 0);
            Assert.Contains(total / prize, new[] { 2, 3, 5, 10 });

            Assert.Contains("coins " + total + " ", play.Run("click SpinnerButtonCollect\nwait 1\nstate"));
            SoundIs(true);
            // 14400 s is four hours; a second later the hours text reads 3.
            Assert.Equal(14400f, PlayerPrefs.GetFloat("SpinnerTimeLeft"));
            Assert.Contains("SpinnerHoursText: 3", play.Run("click SpinnerOpenButton\nwait 1\ntexts"));
            // Closed twice and reopened at once, the page stays open.
            Assert.Contains("SpinnerHoursText: 3", play.Run("click ButtonCloseSpinnerPage\nclick ButtonCloseSpinnerPage\nclick SpinnerOpenButton\nwait 1\ntexts"));
        }
    }

    [Fact]
    public void SpinnerCountsDownToTheFreeSpinAndAnUnfetchedBonusVideoKeepsThePrize()
    {
        // The first launch is turned off and the timer starts at 30 s, so the page opens on a
        // countdown rather than on a free spin.
        using (var play = new Play(prefs: "i|EngineCount|7\ni|TutorialShown|1\ni|IsFirstLaunchTime|0\nf|SpinnerTimeLeft|30\n"))
        {
            string open = play.Run("wait 2\ntexts\nclick SpinnerOpenButton\nwait 1.5\ntexts");
            Assert.DoesNotContain("FREE SPIN!", open);
            Assert.Contains("SpinnerMinutesText:  0", open);
            int before = Number(open, "SpinnerSecondsText");
            string swiped = play.Run("swipe right\nwait 8\ntexts");
            Assert.DoesNotContain("SpinnerPrizeText", swiped);
            // Eight seconds of waiting lower the seconds text by 8, or by 9 when the countdown
            // crosses a whole second during the wait.
            Assert.InRange(Number(swiped, "SpinnerSecondsText"), before - 9, before - 8);

            // The timer runs out while the page is open: the prize ring waits for a swipe.
            Assert.Contains("SwipeTutorialText", play.Run("wait 20\ntexts"));
            int prize = Number(play.Run("swipe right\nwait 8\ntexts"), "SpinnerPrizeText");

            // With no video fetched the bonus fails, and the prize won by the spin must still be
            // paid in full when it is collected.
            Heyzap.HZIncentivizedAd.Fetched = false;
            string failed = play.Run("click ButtonActivateSpinThroughVideo\ntexts");
            Assert.Contains("SpinnerAdResultText: Wait and try again!", failed);
            Assert.Contains("SpinnerPrizeText: " + prize, play.Run("click ButtonCloseSpinnerAdResult\ntexts"));
            Assert.Contains("coins " + prize + " ", play.Run("click SpinnerButtonCollect\nwait 1\nstate"));
        }
    }

    [Fact]
    public void EveryThirdGameOverOffersTheRewardedVideo()
    {
        FreshAdCounts();
        using (var play = new Play(prefs: "i|TutorialShown|1\ni|LaunchCountEarth|6\n"))
        {
            // The first two game overs show only the banner; none offers the reward button.
            string two = play.Run("wait 2\n" + Crash + "texts\n" + Restart + Crash + "texts\n" + Restart);
            Assert.Contains("Heyzap: would show a banner at the bottom", two);
            Assert.DoesNotContain("RewardText", two);

            // A spinner video that found no ad leaves the game-over page's own handlers in place.
            Heyzap.HZIncentivizedAd.Fetched = false;
            // The spin's video fails while no video is fetched; what follows checks that this
            // failure did not take over the game-over page's buttons.
            play.Run("click SpinnerOpenButton\nwait 1.5\nswipe right\nwait 8\nclick ButtonActivateSpinThroughVideo\n"
                + "click ButtonCloseSpinnerAdResult\nclick SpinnerButtonCollect\nwait 1");
            int shown = Heyzap.HZInterstitialAd.InterstitialsShown;
            int reward = ResourceManager.GetAdRewardCoinAmount();
            // The third game over offers the reward and also shows exactly one more interstitial.
            Assert.Contains("RewardText: " + reward, play.Run(Crash + "texts"));
            Assert.Equal(shown + 1, Heyzap.HZInterstitialAd.InterstitialsShown);

            int coins = SaveData.GetCoinAmount();
            // Still unfetched, the rewarded video fails, pays nothing and must leave sound
            // unmuted.
            string none = play.Run("click ButtonShowRewardedVideo\ntexts");
            Assert.Contains("AdResultText: Wait and try again!", none);
            Assert.Equal(coins, SaveData.GetCoinAmount());
            SoundIs(true);

            // A fetched video now plays to the end, pays the reward once and restores sound.
            Heyzap.HZIncentivizedAd.Fetch();
            Assert.Contains("AdResultText: " + reward + " coins received!", play.Run("click ButtonCloseAdResult\nclick ButtonShowRewardedVideo\ntexts"));
            Assert.Equal(coins + reward, SaveData.GetCoinAmount());
            SoundIs(true);
        }
    }

    [Fact]
    public void OwnedNoAdsStopsBannerPromoSquareAndInterstitialAndHidesItsButton()
    {
        FreshAdCounts();
        // Run as iPhone, where the promo square appears after two game-over rounds.
        using (var play = new Play(prefs: "i|TutorialShown|1\n", platform: RuntimePlatform.IPhonePlayer))
        {
            Assert.Contains("KetchappPromo: would show the square", play.Run("wait 2\n" + Crash + Restart + Crash + Restart));

            string bought;
            // Purchases succeed only while this static is set; the finally block clears it even if
            // the script throws, so later tests see unpaid purchases.
            UnityPurchasing.TestPurchasesSucceed = true;
            try
            {
                // The second round's click on the no-ads button must fail, because a completed
                // purchase hides that button.
                bought = play.Run("click ButtonOpenSettings\nwait 1\nclick ButtonPurchaseNoAds\nclick ButtonCloseSettings\nwait 1\n"
                    + "click ButtonOpenSettings\nwait 1\nclick ButtonPurchaseNoAds\nclick ButtonCloseSettings\nwait 1\n");
            }
            finally
            {
                UnityPurchasing.TestPurchasesSucceed = false;
            }
            Assert.Contains("Heyzap: banner removed", bought);
            Assert.Contains("no active element named ButtonPurchaseNoAds", bought);

            int shown = Heyzap.HZInterstitialAd.InterstitialsShown;
            string after = play.Run(Crash + Restart + Crash);
            // Once no-ads is owned, further game overs show no banner, promo square or
            // interstitial, and the interstitial count stays where it was.
            Assert.DoesNotContain("Heyzap: would show", after);
            Assert.DoesNotContain("KetchappPromo", after);
            Assert.Equal(shown, Heyzap.HZInterstitialAd.InterstitialsShown);
        }
    }

    [Fact]
    public void UnpaidStoreKeepsAdsAndAFailedRestoreReturnsToThePage()
    {
        using (var play = new Play(prefs: "i|TutorialShown|1\n", platform: RuntimePlatform.IPhonePlayer))
        {
            // Without the purchase switch the store refuses payment; on iPhone the rate button
            // opens the iOS store page.
            string buy = play.Run("wait 2\nclick ButtonOpenSettings\nwait 1\nclick ButtonPurchaseNoAds\nclick ButtonRateThisApp");
            Assert.Contains("Store: purchase of " + IAPManager.noAdsKey + " not paid", buy);
            Assert.Contains("Application.OpenURL: https://itunes.apple.com/", buy);
            Assert.False(SaveData.OwnsNoAds());

            // A failed restore swaps the page's texts for the failure message; after 0.3 s the
            // regular settings texts are back.
            string failed = play.Run("click ButtonRestorePurchases\nwait 1\ntexts");
            Assert.Contains("RestoreFailedText: RESTORE FAILED", failed);
            Assert.DoesNotContain("AudioOnText", failed);
            string back = play.Run("wait 0.3\ntexts");
            Assert.Contains("AudioOnText: SOUND ON", back);
            Assert.DoesNotContain("RestoreFailedText", back);

            // The failed purchase leaves ads on, so the next launch still brings the banner.
            Assert.Contains("Heyzap: would show a banner", play.Run("click ButtonCloseSettings\nwait 1\nclick ButtonStartIgnition"));
        }
    }

    [Fact]
    public void SettingsMuteEveryAudioSourceAcrossARestartAndFollowTheSignIn()
    {
        // The saved choice not to sign in hides the leaderboard button and leaves only sign-in.
        using (var play = new Play(prefs: "i|TutorialShown|1\ni|WantsToAuthenticate|0\n"))
        {
            string page = play.Run("wait 2\nclick ButtonOpenSettings\nwait 1\nclick SocialButtonLeaderboard\n"
                + "click ButtonRateThisApp\nclick ButtonToggleAudio\ntexts");
            Assert.Contains("no active element named SocialButtonLeaderboard", page);
            Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=com.example.app", page);
            Assert.Contains("AudioOffText: SOUND OFF", page);
            SoundIs(false);

            // The passengers' looping scream at the crash takes the setting too.
            play.Run("click SocialButtonSignin\nwait 3\nclick ButtonCloseSettings\nwait 1\n" + Crash);
            SoundIs(false);
            // Relaunches on the same data folder, so the sound setting and sign-in are read back
            // from saved data.
            Program.Start(play.Data, RuntimePlatform.Android, 1);
            string again = play.Run("wait 2\nclick ButtonOpenSettings\nwait 1\nclick SocialButtonSignin\nclick SocialButtonAchievements\ntexts");
            // After the restart the sign-in button is gone and achievements open through the
            // PlayGames platform.
            Assert.Contains("no active element named SocialButtonSignin", again);
            Assert.Contains("PlayGames: would show achievements", again);
            Assert.Contains("AudioOffText: SOUND OFF", again);
            SoundIs(false);
        }
    }
}
