/*
 * Plays the game through Play, which starts each scenario from a PlayerPrefs text, and checks the
 * GameManager, Rocket, IngamePlanet, ResourceManager and SaveData singletons against the printed
 * texts. Flight builds a launch script with one tap per rocket stage. ScoreAt moves the rocket
 * straight to a chosen height so an exact score can be tested. The tests cover reaching or missing
 * the next planet, the reach thresholds, moving between scenes with the planet button, the rank
 * pages and the tutorial pages. Each scenario sits in its own using block, so Dispose restores the
 * console and resets the engine host before the next one starts.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Reaching a planet, changing planet, ranks and tutorials.</summary>
public class PlanetTests
{
    /// <summary>
    /// Each line sets an integer pref. This pair marks the general and Mars tutorials as already
    /// shown, so most scripts start with no tutorial open.
    /// </summary>
    const string Seen = "i|TutorialShown|1\ni|MarsTutorialShown|1\n";

    /// <summary>
    /// The script clicks ignition and taps after 5.65 s, then adds a 3.4 s wait and a tap for each
    /// further stage. Flight(3) gives one click and three taps, and any value of 1 or less gives
    /// only the first tap.
    /// </summary>
    static string Flight(int stages)
    {
        string script = "click ButtonStartIgnition\nwait 5.65\ntap";
        for (int i = 1; i < stages; i++) script += "\nwait 3.4\ntap";
        return script;
    }

    /// <summary>
    /// Regex.Escape makes the text match literally, so this counts plain occurrences of an element
    /// name in the printed texts.
    /// </summary>
    static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

    /// <summary>Lifts the waiting rocket so the scene's GameManager scores that height.</summary>
    static void ScoreAt(int score)
    {
        // The test expects the score to be three times the height. Score 2000 puts the rocket at y
        // = 2000.5 / 3 ≈ 666.83, and the extra half keeps the height inside that score's step
        // instead of on its edge.
        Rocket.Instance.transform.position = new Vector3(0, (score + 0.5f) / 3f, 0);
        // The short wait lets a frame run, so GameManager reads the new height before the score is
        // checked.
        Program.Run("wait 0.05");
        Assert.Equal(score, GameManager.Instance.Score);
    }

    [Fact]
    public void AFlightAtMarssReachScoreLandsThereAndItsPassengersBecomeColonists()
    {
        using (var play = new Play(prefs: Seen + "i|EngineCount|15\ni|PeopleAmountInRocketEarth|20\ni|PeopleAmount|5\n"))
        {
            // Two seconds let the scene start, fifteen timed taps fire every stage, and 20 s leave
            // time for the descent and landing.
            play.Run("wait 2\n" + Flight(15) + "\nwait 20");
            Assert.Equal(2812, GameManager.Instance.Score);
            Assert.True(Rocket.Instance.HasReachedMarsParachutePosition);
            Assert.Equal(GameManager.EndSituation.LandedOnPlanet, GameManager.Instance.EndReason);
            Assert.False(IngamePlanet.Instance.LandedOnEarth);
            // 25 is the 5 colonists already saved plus the 20 passengers brought by this landing.
            Assert.Equal(25, ResourceManager.CurrentPeopleInMars);
            Assert.Contains("PeopleText: 25", play.Run("texts"));
            Assert.True(SaveData.IsNewRankWaiting());

            // The next start of the scene shows the new rank: title, number, coins per hour.
            string next = play.Run("click ButtonRestart\nwait 2\ntexts");
            Assert.Contains("RankUpNameText: 飞行运营商", next);
            Assert.Contains("RankUpNumberText: 2", next);
            Assert.Contains("RankUpCoinsText: 79", next);
            Assert.Contains("RankUpDescriptionText: 那些人在 Mars 现在制造", next);
        }
    }

    [Fact]
    public void AFlightShortOfTheReachScoreFallsBackWithThePlanetPlacedNearby()
    {
        using (var play = new Play(prefs: Seen + "i|EngineCount|14\ni|PeopleAmountInRocketEarth|20\ni|PeopleAmount|5\n"))
        {
            // One stage fewer leaves the peak short of the 2500 reach score, so the rocket falls
            // back instead of landing.
            play.Run("wait 2\n" + Flight(14) + "\nwait 10");
            int score = GameManager.Instance.Score;
            Assert.InRange(score, 2000, 2499);
            // The rocket sits at least 50 height units, or 150 score, below the height that
            // matches its score.
            Assert.True(Rocket.Instance.transform.position.y < score / 3f - 50);
            Assert.False(Rocket.Instance.HasReachedMarsParachutePosition);
            Assert.Equal(GameManager.EndSituation.NewRecord, GameManager.Instance.EndReason);
            Assert.Equal(5, ResourceManager.CurrentPeopleInMars);
            Assert.False(SaveData.IsNewRankWaiting());
            // Within 500 of Mars the planet is placed by the score at the last tap, for the view.
            Vector3 planet = IngamePlanet.Instance.transform.position;
            // The bounds are 2000 × 0.46 = 920 and the score × 0.46. At a score of 2200 the
            // planet's y is 1012.
            Assert.InRange(planet.y, 2000 * 0.46f, score * 0.46f);
            // x is the same score times 0.09. A y of 1012 gives x = 198, checked to two decimals.
            Assert.Equal(planet.y / 0.46f * 0.09f, planet.x, 2);
        }
    }

    /// <summary>Below and at the scores where the minus test and the reach test turn true.</summary>
    static void ReachedFrom(int minus, int reach)
    {
        var gm = GameManager.Instance;
        // The check is made one point below and exactly at each threshold, so an off-by-one in
        // either comparison fails.
        ScoreAt(minus - 1);
        Assert.False(gm.IsPlanetReachedMinus());
        ScoreAt(minus);
        Assert.True(gm.IsPlanetReachedMinus());
        ScoreAt(reach - 1);
        Assert.False(gm.IsPlanetReached());
        ScoreAt(reach);
        Assert.True(gm.IsPlanetReached());
    }

    [Fact]
    public void TheReachScoreIsWeightedByThePlanetAndTheMinusTestComes500Earlier()
    {
        using (var play = new Play(prefs: Seen))
        {
            play.Run("wait 2");
            ReachedFrom(2000, 2500);
        }
        // From Mars, Europa's 7500 is reached by a third of it.
        using (var play = new Play(prefs: Seen + "i|CurrentPlanet|1\ni|HasAccessedMarsBefore|1\n"))
        {
            play.Run("wait 2");
            // From Mars the score counts three times, so the reach point is 7500 / 3 = 2500. The
            // minus point is 7000 / 3 ≈ 2333.3, and the first whole score at or above it is 2334.
            ReachedFrom(2334, 2500);
        }
    }

    [Fact]
    public void ThePlanetButtonLoadsMarsWithItsOwnSaveAndTogglesBackToEarth()
    {
        using (var play = new Play(prefs: Seen + "i|HasAccessedMarsBefore|1\ni|EngineCount|9\ni|PeopleAmount|50\ni|BestScore|1500\ni|BestScoreMars|900\ni|EngineCountMars|6\n"))
        {
            play.Run("wait 2\nclick ButtonPlanets\nwait 0.2");
            // Saved at once, current only in the loading screen's callback after its fade.
            Assert.NotNull(Object.FindObjectOfType<LoadingScreen>());
            // The pref already names Mars while the in-memory planet is still Earth.
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentPlanet"));
            Assert.Equal(Planet.Type.Earth, GameManager.CurrentPlanet.Origin);

            string mars = play.Run("wait 2\nstate\ntexts");
            Assert.Contains("Scene loaded: IngameMars", mars);
            // Best score, engines and coins are read from Mars's own keys, so Earth's 1500 and 9
            // do not show.
            Assert.Contains("best 900 | coins 0 | engines 6 | planet Mars", mars);
            Assert.Contains("NextPiecePriceText: 60000", mars);
            Assert.Contains("PlanetText: ON Mars", mars);
            Assert.Null(Object.FindObjectOfType<LoadingScreen>());

            string earth = play.Run("click ButtonPlanets\nwait 2\nstate\ntexts");
            Assert.Contains("Scene loaded: Ingame\n", earth);
            Assert.Contains("best 1500 | coins 0 | engines 9 | planet Earth", earth);
            Assert.Contains("NextPiecePriceText: 1250", earth);
            Assert.Equal(0, PlayerPrefs.GetInt("CurrentPlanet"));
        }
    }

    [Fact]
    public void WithoutFiftyColonistsThePlanetButtonOnlyExplainsAccess()
    {
        using (var play = new Play(prefs: Seen + "i|EngineCount|9\ni|PeopleAmount|49\n"))
        {
            // 49 colonists is one short of the 50 needed, so the scene stays on Earth.
            string locked = play.Run("wait 2\nclick ButtonPlanets\nwait 2\nstate\ntexts");
            Assert.Contains("TutorialAccessMarsText", locked);
            Assert.Contains("PeopleOnMarsTextAccess: 49", locked);
            Assert.Contains("scene Ingame | state WaitingIgnition", locked);
            Assert.Null(Object.FindObjectOfType<LoadingScreen>());
            Assert.Equal(0, PlayerPrefs.GetInt("CurrentPlanet"));
        }
    }

    [Fact]
    public void RankPageListsThePlanetsRanksWithTheCurrentOneMarked()
    {
        using (var play = new Play(prefs: Seen + "i|EngineCount|9\ni|PeopleAmount|450\n"))
        {
            string page = play.Run("wait 2\nclick ButtonOpenRankPage\nwait 1\ntexts");
            // Ten items are listed. The current one carries CurrentRankTitleText in place of a
            // RankItemTitleText, which is why there are nine titles but ten requirements.
            Assert.Equal(9, Count(page, "RankItemTitleText"));
            Assert.Equal(10, Count(page, "RankItemRequirementText"));
            // With 450 colonists the current rank is number 4, whose requirement of 300 is the
            // highest one met.
            Assert.Contains("CurrentRankTitleText: 管理员\n  CurrentRankNumberText: 4\n  RankItemRequirementText: 300", page);
            Assert.Contains("RankItemTitleText: 几乎伦\n  RankItemNumberText: 10\n  RankItemRequirementText: 10000", page);

            // Reopened while its closes (a double tap) are still animating, the page stays open.
            string reopened = play.Run("click ButtonCloseRankPage\nclick ButtonCloseRankPage\nclick ButtonOpenRankPage\nwait 1\ntexts");
            Assert.Equal(10, Count(reopened, "RankItemRequirementText"));
        }
    }

    [Fact]
    public void OnMarsTheRanksAreEuropasAndAClosedRankUpStaysClosed()
    {
        // On Mars the rank comes from Europa's colony of 100, and NewRankWaiting makes the rank-up
        // page open at the start.
        using (var play = new Play(prefs: Seen + "i|CurrentPlanet|1\ni|HasAccessedMarsBefore|1\ni|PeopleAmount|60\ni|PeopleAmountOnEuropa|100\ni|NewRankWaiting|1\n"))
        {
            string rankUp = play.Run("wait 2\ntexts");
            Assert.Contains("RankUpNameText: Lead Admin", rankUp);
            Assert.Contains("RankUpCoinsText: 3999", rankUp);
            Assert.Contains("RankUpDescriptionText: 那些人在 Europa 现在制造", rankUp);

            string page = play.Run("click ButtonCloseRankUpPage\nwait 1\nclick ButtonOpenRankPage\nwait 1\ntexts");
            Assert.Contains("CurrentRankTitleText: LEAD ADMIN\n  CurrentRankNumberText: 4", page);
            Assert.Contains("RankItemTitleText: NEXT TO ELON", page);
            Assert.False(SaveData.IsNewRankWaiting());

            play.Run("click ButtonCloseRankPage\nwait 1");
            // The scene restarts on the same data folder, so the waiting flag that was cleared on
            // close is read back as cleared.
            Program.Start(play.Data, RuntimePlatform.Android, 1);
            Assert.DoesNotContain("RankUpNameText", play.Run("wait 2\ntexts"));
        }
    }

    [Fact]
    public void TutorialPageShowsTheCommonTutorialsOfTheOpenPlanets()
    {
        using (var play = new Play(prefs: "i|TutorialShown|1\n"))
        {
            string page = play.Run("wait 2\nclick ButtonOpenTutorial\nwait 1\ntexts");
            Assert.Contains("TutorialHowToPlayText", page);
            Assert.DoesNotContain("TutorialMarsColonizationText", page);
            var viewer = IngameUIManager.Instance.TutorialViewer;
            viewer.m_scrollSnap.GoToScreen(9);
            // The jump to screen 9 clamps to the last page. With only the common tutorial, that is
            // page 0.
            Assert.Equal(0, viewer.m_scrollSnap.CurrentPage);
        }
        using (var play = new Play(prefs: Seen + "i|EngineCount|9\ni|PeopleAmount|50\ni|HasAccessedMarsBefore|1\n"))
        {
            string page = play.Run("wait 2\nclick ButtonOpenTutorial\nwait 1\ntexts");
            Assert.Contains("TutorialHowToPlayText", page);
            Assert.Contains("TutorialMarsColonizationText", page);
            Assert.Contains("TutorialEuropaColonizationText", page);
            Assert.Contains("PeopleOnMarsText: 50", page);
            var viewer = IngameUIManager.Instance.TutorialViewer;
            viewer.m_scrollSnap.GoToScreen(9);
            // With Mars open, the Mars and Europa tutorials add pages, so the clamp stops at page
            // 2.
            Assert.Equal(2, viewer.m_scrollSnap.CurrentPage);
        }
    }

    [Fact]
    public void MarsUnlockAndWelcomeToMarsOpenEachOnceAtTheirMoment()
    {
        // 750 coins must cover the ninth engine, and that ninth engine is what enables Mars.
        using (var play = new Play(prefs: "i|TutorialShown|1\ni|EngineCount|8\ni|CoinAmount|750\ni|PeopleAmount|50\n"))
        {
            Assert.DoesNotContain("TutorialMarsColonizationText", play.Run("wait 2\ntexts"));
            // The ninth stage enables Mars and opens its tutorial there and then.
            string unlock = play.Run("click ButtonAddPiece\nwait 1\ntexts");
            Assert.Contains("TutorialMarsColonizationText", unlock);
            Assert.DoesNotContain("TutorialHowToPlayText", unlock);

            // 50 colonists give access to Mars. The 2.5 s wait covers the loading screen, and the
            // welcome page opens on the first arrival.
            string mars = play.Run("click ButtonCloseTutorial\nwait 1\nclick ButtonPlanets\nwait 2.5\ntexts");
            Assert.Contains("TutorialFirstTimeMarsText: WELCOME TO MARS!", mars);
            string back = play.Run("click ButtonCloseTutorial\nwait 1\nclick ButtonPlanets\nwait 2.5\ntexts");
            Assert.DoesNotContain("TutorialMarsColonizationText", back);
            // A second trip to Mars loads the scene again but shows no welcome page.
            string again = play.Run("click ButtonPlanets\nwait 2.5\nstate\ntexts");
            Assert.Contains("scene IngameMars", again);
            Assert.DoesNotContain("TutorialFirstTimeMarsText", again);
        }
    }
}
