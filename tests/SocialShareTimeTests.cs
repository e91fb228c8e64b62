/*
 * Plays whole games through Play and checks what the social, share, pause and offline-coin code
 * prints, along with the prefs and singletons it leaves behind. Menu skips the tutorial and clears
 * the first-launch flag. MarsSave adds a current Mars save with 60 colonists. Stamp writes UTC
 * times in the form TimeManager reads back. Offline and the explicit sums work out the expected
 * coin rewards, Texts collects the allowed share messages, and AssertPng checks the screenshot
 * file's bytes, so assertions can follow the printed values.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Social, share, pause, offline coins and the welcome page.</summary>
public class SocialShareTimeTests
{
    const string Menu = "i|TutorialShown|1\ni|IsFirstLaunchTime|0\n";
    const string MarsSave = Menu + "i|CurrentPlanet|1\ni|PeopleAmount|60\ni|HasAccessedMarsBefore|1\n";

    /// <summary>
    /// stages must be at least 1, because Enumerable.Repeat throws on a negative count.
    /// </summary>
    static string Flight(int stages) =>
        "click ButtonStartIgnition\nwait 5.65\ntap" + string.Concat(Enumerable.Repeat("\nwait 3.4\ntap", stages - 1));

    // Written as TimeManager writes it: DateTime.UtcNow.ToString() in this culture.
    static string Stamp(double hoursAgo) => DateTime.UtcNow.AddHours(-hoursAgo).ToString();

    /// <summary>
    /// This is the log line printed when an achievement is reported as complete.
    /// </summary>
    static string Reported(string achievement) => "PlayGames: achievement " + achievement + " progress 100";

    [Fact]
    public void SignInReportsTheWeightedScoreAndAchievementsAndShowsThem()
    {
        using (var play = new Play(prefs: MarsSave))
        {
            string end = play.Run("wait 2\n" + Flight(5) + "\nwait 30\nclick SocialButtonLeaderboardGameOver\nclick SocialButtonAchievementsGameOver");
            Assert.Contains("Social: signed in on this machine", play.Log);
            // On Mars the reported score is three times the height score, the same weighting as
            // Mars's reach test.
            int weighted = GameManager.Instance.Score * 3;
            Assert.Contains($"PlayGames: score {weighted} reported to LEADERBOARD_ID_HIGHSCORE_MARS", end);
            Assert.Contains(Reported(AchievementId.AwesomeBurn), end);
            Assert.Contains(Reported(AchievementId.DidIt), end);
            Assert.Contains(Reported(AchievementId.Touchdown), end);
            Assert.Matches("would show leaderboards: .*LEADERBOARD_ID_HIGHSCORE_MARS = ", end);
            Assert.Matches("would show achievements: .*ACHIEVEMENT_ID_TOUCHDOWN = 100", end);
        }
    }

    [Fact]
    public void ASignedOutPlayerReportsNothingAndTheGameOverHidesItsSocialButtons()
    {
        using (var play = new Play(prefs: Menu + "i|WantsToAuthenticate|0\n"))
        {
            // With no taps the rocket ends within 10 s, and the game-over screen is reached.
            string end = play.Run("wait 2\nclick ButtonStartIgnition\nwait 10\nclick SocialButtonLeaderboardGameOver\nclick SocialButtonAchievementsGameOver");
            Assert.Equal(GameState.GameOver, GameManager.State);
            // These coins would complete the money achievement, as the next test shows, but
            // nothing is printed while signed out.
            ResourceManager.AddCoins(1000);
            Assert.DoesNotContain("signed in", play.Log);
            Assert.DoesNotContain("PlayGames: score", end);
            Assert.DoesNotContain("PlayGames: achievement", play.Log);
            Assert.Contains("no active element named SocialButtonLeaderboardGameOver", end);
            Assert.Contains("no active element named SocialButtonAchievementsGameOver", end);

            // Off Android the start always signs in.
            Program.Start(play.Data, RuntimePlatform.IPhonePlayer, 1);
            Assert.Contains("Social: signed in on this machine", play.Run("wait 2"));
        }
    }

    [Fact]
    public void AchievementsFollowTheirRules()
    {
        using (var play = new Play(prefs: Menu + "i|EngineCount|9\n"))
        {
            play.Run("wait 2");
            var achievements = AchievementManager.Instance;
            ResourceManager.AddCoins(999);
            Assert.DoesNotContain(Reported(AchievementId.ForMoney), play.Log);
            ResourceManager.AddCoins(1);
            // The report comes only when the added coins reach 1000 in total.
            Assert.Contains(Reported(AchievementId.ForMoney), play.Log);

            var items = RocketCustomization.Instance.Items;
            achievements.OnCustomizationItemReceived(items.First(i => i.Name != "Monkey"));
            Assert.DoesNotContain(Reported(AchievementId.StyleTest), play.Log);
            achievements.OnCustomizationItemReceived(items.First(i => i.Name == "Monkey"));
            // Only the Monkey item completes the style achievement.
            Assert.Contains(Reported(AchievementId.StyleTest), play.Log);

            // A peak breaks the explosion streak; the fifth explosion in a row completes it.
            achievements.OnPeakAchieved();
            Assert.DoesNotContain(Reported(AchievementId.FastLifter), play.Log);
            for (int i = 0; i < 4; i++) achievements.OnRocketExplosion();
            Assert.DoesNotContain(Reported(AchievementId.ExtremeSuccess), play.Log);
            achievements.OnPeakAchieved();
            // The second peak restarts the count, so the four explosions before it are lost.
            for (int i = 0; i < 4; i++) achievements.OnRocketExplosion();
            Assert.DoesNotContain(Reported(AchievementId.ExtremeSuccess), play.Log);
            achievements.OnRocketExplosion();
            Assert.Contains(Reported(AchievementId.ExtremeSuccess), play.Log);

            // Ten starting engines and a peak inside ten seconds make a fast lifter.
            SaveData.SaveEngineCount(10);
            // The new count is written to disk, so the restart on the same folder reads 10
            // engines.
            PlayerPrefs.Save();
            Program.Start(play.Data, RuntimePlatform.Android, 1);
            play.Run("wait 2");
            AchievementManager.Instance.OnPeakAchieved();
            Assert.Contains(Reported(AchievementId.FastLifter), play.Log);
        }
    }

    [Fact]
    public void DeliverNeedsThreePeaksOf800InARow()
    {
        using (var play = new Play(prefs: Menu))
        {
            // 424 breaks any streak, then 8 stages peak at about 940.
            play.Run("wait 2\n" + Flight(5) + "\nwait 30");
            // The saved count gives the next flights 8 stages.
            SaveData.SaveEngineCount(8);
            string restart = "\nclick ButtonRestart\nwait 3\n";
            string twice = play.Run(restart + Flight(8) + "\nwait 30" + restart + Flight(8) + "\nwait 30");
            Assert.True(GameManager.Instance.Score >= 800);
            // Two peaks above 800 in a row are not enough.
            Assert.DoesNotContain(Reported(AchievementId.Deliver), twice);
            Assert.Contains(Reported(AchievementId.Deliver), play.Run(restart + Flight(8) + "\nwait 30"));
        }
    }

    [Fact]
    public void GameOverSharesAPngWithTheEndTextAndFacebookOpensTheWebPage()
    {
        using (var play = new Play(prefs: Menu))
        {
            string end = play.Run("wait 2\n" + Flight(5) + "\nwait 30\nclick ButtonShareScreenshot\nclick ButtonOpenFacebook");
            string png = Path.Combine(play.Data, "rocket-screenshot.png");
            // The screenshot must match the screen size.
            AssertPng(png, Screen.width, Screen.height);
            Assert.Contains("android.net.Uri.parse(file://" + png + ")", end);
            // The shared text must be one of the texts the picker can return.
            Assert.Contains(SharedText(end), Texts(SharePlatform.Instance.RandomNewRecordText));
            Assert.Contains("startActivity(android.content.Intent.createChooser(android.content.Intent, Share))", end);

            // The installed packages are queried before the web page opens.
            Assert.Contains("getInstalledPackages(0).size()", end);
            Assert.Contains("Application.OpenURL: https://www.facebook.com/100000000000001", end);
        }
    }

    /// <summary>
    /// Takes the message between EXTRA_TEXT and the trailing hashtag.
    /// </summary>
    static string SharedText(string log) =>
        Regex.Match(log, @"putExtra\(EXTRA_TEXT, (.*) #SpaceFrontier https://play.google.com/").Groups[1].Value;

    /// <summary>
    /// 200 draws collect the distinct texts the picker returns, for the membership checks.
    /// </summary>
    static string[] Texts(Func<string> pick) => Enumerable.Range(0, 200).Select(i => pick()).Distinct().ToArray();

    [Fact]
    public void ALandingSharesOneFreshShotWithTheColonyText()
    {
        using (var play = new Play(prefs: Menu + "i|EngineCount|15\n"))
        {
            play.Run("wait 2\n" + Flight(15) + "\nwait 40");
            Assert.Equal(GameManager.EndSituation.LandedOnPlanet, GameManager.Instance.EndReason);
            // Deleting the old file makes the later PNG check apply only to the new shot.
            File.Delete(Path.Combine(play.Data, "rocket-screenshot.png"));
            // The shot is taken first and shared 0.2 s later; a second tap meanwhile is ignored.
            Assert.DoesNotContain("startActivity", play.Run("click ButtonShareScreenshot\nclick ButtonShareScreenshot"));
            string share = play.Run("wait 1");
            // The second tap made while the first share was pending produced no share of its own.
            Assert.Single(Regex.Matches(share, "startActivity"));
            Assert.Contains(SharedText(share), Texts(SharePlatform.Instance.RandomMarsText));
            AssertPng(Path.Combine(play.Data, "rocket-screenshot.png"), Screen.width, Screen.height);
        }
    }

    // Rank 4 on Earth (450 on Mars) pays 0.11111 coins a second.
    static int Offline(float cps) => (int)(cps * TimeManager.Instance.SecondsSinceSuspend);

    [Fact]
    public void AStartAfterHoursAwayOffersTheColonysCoins()
    {
        // The stamp is escaped before being written into the pref text.
        using (var play = new Play(prefs: Menu + "i|PeopleAmount|450\ni|CoinAmount|100\ns|SuspendTimeStamp|" + Uri.EscapeDataString(Stamp(3)) + "\n"))
        {
            string page = play.Run("wait 2\ntexts");
            Assert.InRange(TimeManager.Instance.SecondsSinceSuspend, 10800, 10860);
            int coins = Offline(0.11111f);
            // The range 1199 to 1206 matches 10800 to 10860 seconds at 0.11111 coins per second.
            Assert.InRange(coins, 1199, 1206);
            Assert.Contains("WelcomeCoinText: " + coins, page);
            string collected = play.Run("click ButtonCollect\nwait 1\nstate\ntexts");
            Assert.Contains("coins " + (100 + coins) + " |", collected);
            Assert.DoesNotContain("WelcomeCoinText", collected);
        }
    }

    [Fact]
    public void PauseAndResumeOfferTheCoinsOfTheTimeAwayAndRunTheSpinTimerOn()
    {
        using (var play = new Play(prefs: "i|TutorialShown|1\ni|PeopleAmount|450\n"))
        {
            // The first resume of a first launch only clears the flag; a short pause pays nothing.
            string first = play.Run("wait 2\npause\nresume\ntexts\npause\nresume\ntexts");
            Assert.False(SaveData.IsFirstLaunchTime());
            Assert.DoesNotContain("WelcomeCoinText", first);

            play.Run("pause");
            DateTime saved = Convert.ToDateTime(PlayerPrefs.GetString("SuspendTimeStamp"));
            // Pausing writes the current UTC time as the suspend stamp.
            Assert.InRange((DateTime.UtcNow - saved).TotalSeconds, 0, 60);
            float spin = PlayerPrefs.GetFloat("SpinnerTimeLeft");
            // The stamp is moved two hours back, so the resume counts about 7200 s away.
            PlayerPrefs.SetString("SuspendTimeStamp", Stamp(2));
            string back = play.Run("resume\ntexts");
            int seconds = TimeManager.Instance.SecondsSinceSuspend;
            Assert.InRange(seconds, 7200, 7260);
            // The spinner time left drops by the seconds spent away, within 0.1 s.
            Assert.InRange(SpinnerTimer.TimeLeftForSpinInSeconds, spin - seconds - 0.1f, spin - seconds);
            int coins = Offline(0.11111f);
            Assert.Contains("WelcomeCoinText: " + coins, back);
            // The save had no coins, so collecting leaves exactly the reward.
            Assert.Contains("coins " + coins + " |", play.Run("click ButtonCollect\nstate"));
        }
    }

    [Fact]
    public void TimeAwayIsClampedToTwoDaysAndAnUncollectedRewardIsCreditedOnPause()
    {
        // Both colonies pay: 0.11111 a second from Mars and 8.33333 from Europa.
        using (var play = new Play(prefs: Menu + "i|PeopleAmount|450\ni|PeopleAmountOnEuropa|1000\ns|SuspendTimeStamp|" + Uri.EscapeDataString(Stamp(60)) + "\n"))
        {
            string page = play.Run("wait 2\ntexts");
            // 60 hours away are clamped to 172800 s, and each colony is truncated on its own:
            // about 19199 plus 1439999.
            int coins = (int)(0.11111f * 172800f) + (int)(8.33333f * 172800f);
            Assert.Contains("WelcomeCoinText: " + coins, page);

            play.Run("pause");
            // The reward was never collected, so pausing credits it.
            Assert.Equal(coins, ResourceManager.CurrentCoinAmount);
            // A clock moved back gives a negative time away, which pays nothing.
            PlayerPrefs.SetString("SuspendTimeStamp", Stamp(-1));
            Assert.Contains("WelcomeCoinText: 0", play.Run("resume\ntexts"));
            play.Run("click ButtonCollect");
            // Collecting the zero reward leaves the balance unchanged.
            Assert.Equal(coins, ResourceManager.CurrentCoinAmount);
        }
    }

    /// <summary>A real PNG: signature, IHDR size, and image data that inflates to every RGB row.</summary>
    static void AssertPng(string path, int width, int height)
    {
        byte[] b = File.ReadAllBytes(path);
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, b.Take(8).ToArray());
        // Reads a big-endian 32-bit value at the given offset.
        int Int(int at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        // The first chunk follows the 8-byte signature: 4 bytes of length, then its type at offset
        // 12.
        Assert.Equal("IHDR", Encoding.ASCII.GetString(b, 12, 4));
        Assert.Equal((width, height), (Int(16), Int(20)));
        var idat = new MemoryStream();
        // Each chunk takes its data length plus 12 bytes for the length, type and checksum.
        for (int at = 8; at < b.Length; at += 12 + Int(at))
            if (Encoding.ASCII.GetString(b, at + 4, 4) == "IDAT") idat.Write(b, at + 8, Int(at));
        idat.Position = 0;
        var raw = new MemoryStream();
        // The IDAT data is joined and then inflated as one zlib stream.
        new ZLibStream(idat, CompressionMode.Decompress).CopyTo(raw);
        // Each row holds a filter byte plus 3 bytes per pixel, so an 800 × 600 image inflates to
        // 600 × 2401 = 1440600 bytes.
        Assert.Equal(height * (1 + width * 3), raw.Length);
    }
}
