/*
 * Drives the game's play harness with scripted command strings such as wait, click, tap, key,
 * state and texts, then searches the text each Play.Run returns, the harness log and the game
 * singletons. Each test owns one Play inside a using block. Program.Start relaunches the game on
 * the same play.Data, so saved prefs carry over to the next launch. The tests cover the first and
 * second launch, a full flight, a flight below a stored best, a burnt-out stage and the back key.
 */
using UnityEngine;
using Xunit;

/// <summary>Start, menu, a flight, a missed stage and the back key.</summary>
public class StartFlightTests
{
    /// <summary>
    /// One tap per stage for all five engines. The first wait of 5.65 is the three-second countdown
    /// plus the 2.65 that earns a PERFECT tap in the flight test; each later stage gets 3.4
    /// seconds.
    /// </summary>
    const string GoodFlight = "click ButtonStartIgnition\nwait 5.65\ntap\nwait 3.4\ntap\nwait 3.4\ntap\nwait 3.4\ntap\nwait 3.4\ntap";

    [Fact]
    public void StartOpensTheSavedPlanetsSceneWithTheMenu()
    {
        using (var play = new Play())
        {
            string menu = play.Run("wait 2\nstate\ntexts");
            Assert.Contains("Scene loaded: Ingame", menu);
            Assert.Contains("state WaitingIgnition | score 0 | best 0 | coins 0 | engines 5 | planet Earth", menu);
            Assert.Contains("BestScoreText: 0", menu);
            Assert.Contains("NextPiecePriceText: 100", menu);
            Assert.Contains("RankNumberText: 1", menu);
            Assert.Contains("EnginePieceCountText: 你拥有 5 个阶段", menu);
            Assert.Contains("TutorialHowToPlayText", menu);
            Assert.True(PlayerPrefsX.GetBool("OwnsItem-Default"));
            Assert.Contains("Heyzap: started", play.Log);
            Assert.True(SpinnerTimer.FreeSpinActive);

            // The second launch goes to the saved planet and shows no tutorial.
            SaveData.SaveCurrentPlanet(Planet.Type.Mars);
            // The planet is written to prefs before the relaunch on the same data, so the second
            // launch can read it.
            PlayerPrefs.Save();
            Program.Start(play.Data, RuntimePlatform.Android, 1);
            string second = play.Run("wait 2\nstate\ntexts");
            Assert.Contains("scene IngameMars", second);
            Assert.DoesNotContain("TutorialHowToPlayText", second);
        }
    }

    [Fact]
    public void AFlightCountsDownDropsTheStagesAndLandsByParachute()
    {
        using (var play = new Play())
        {
            // The texts are sampled a second apart, so the countdown shows 3, 2 and 1, and the
            // state reads Flying after the third second.
            string countdown = play.Run("wait 2\nclick ButtonStartIgnition\ntexts\nwait 1\ntexts\nwait 1\ntexts\nwait 1\nstate");
            Assert.Contains("CountdownText: 3", countdown);
            Assert.Contains("CountdownText: 2", countdown);
            Assert.Contains("CountdownText: 1", countdown);
            Assert.Contains("state Flying", countdown);

            string tap = play.Run("wait 2.65\ntap\ntexts");
            Assert.Contains("PERFECT", tap);
            // The rocket starts with five engines, so one dropped stage leaves four.
            Assert.Equal(4, Rocket.Instance.Engines.Count);

            float peak = 0;
            play.Run("wait 3.4\ntap\nwait 3.4\ntap\nwait 3.4\ntap\nwait 3.4\ntap");
            // Frames are stepped one at a time, not through Run, so the rocket's height can be
            // sampled on each of the 2700 frames to find the peak.
            for (int frame = 0; frame < 60 * 45; frame++)
            {
                EngineHost.Frame();
                peak = Mathf.Max(peak, Rocket.Instance.transform.position.y);
            }
            Assert.True(Rocket.Instance.HasParachuteOpened);
            Assert.True(IngamePlanet.Instance.LandedOnEarth);
            // With five stages Mars is not open, and an Earth landing does not show its button.
            Assert.False(IngameUIManager.Instance.MainPage.m_buttonPlanets.activeSelf);

            int score = GameManager.Instance.Score;
            // The score is the peak height times three, truncated. For example, a peak of 120.5
            // gives 361, which passes the check below and makes 36 coins through integer division
            // by ten.
            Assert.Equal((int)(peak * 3), score);
            Assert.True(score > 300);
            string end = play.Run("state\ntexts");
            Assert.Contains($"state GameOver | score {score} | best {score} | coins {score / 10}", end);
            Assert.Contains("TopicText: NEW RECORD!", end);

            // After the restart the score is back to zero, but the best from this flight is kept.
            string restart = play.Run("click ButtonRestart\nwait 3\nstate\ntexts");
            Assert.Contains("Scene loaded: Ingame", restart);
            Assert.Contains($"state WaitingIgnition | score 0 | best {score}", restart);
            Assert.Contains($"BestScoreText: {score}", restart);
        }
    }

    [Fact]
    public void ALowerFlightShowsASuccessTextAndKeepsTheBest()
    {
        // BestScore is seeded at 1000, so this flight cannot set a record.
        using (var play = new Play(prefs: "i|BestScore|1000\n"))
        {
            string end = play.Run("wait 2\n" + GoodFlight + "\nwait 6\nstate\ntexts");
            Assert.Contains("best 1000", end);
            Assert.DoesNotContain("NEW RECORD", end);
            // The capture stops at the end of the TopicText line, and that text must be one of the
            // success texts.
            Assert.Contains(System.Text.RegularExpressions.Regex.Match(end, "TopicText: (.*)").Groups[1].Value, Constants.SuccessTexts);
            Assert.Equal(GameManager.EndSituation.NoRecord, GameManager.Instance.EndReason);
        }
    }

    [Fact]
    public void AStageThatBurnsOutExplodesTheRocket()
    {
        using (var play = new Play())
        {
            // Nothing taps after ignition, and eight seconds passes the 5.65 mark where the first
            // stage should drop.
            string end = play.Run("wait 2\nclick ButtonStartIgnition\nwait 8\nstate\ntexts");
            int score = GameManager.Instance.Score;
            Assert.Contains($"state GameOver | score {score} | best {score} | coins {score / 10}", end);
            Assert.Contains("TopicText: " + Rocket.Instance.CurrentItem.ExplodeText, end);
            Assert.Equal(GameManager.EndSituation.Explosion, GameManager.Instance.EndReason);
            // After the explosion the rocket body is kinematic.
            Assert.True(Rocket.Instance.RB.isKinematic);
        }
    }

    [Fact]
    public void BackKeyQuitsFromTheMenuAndPausesAFlight()
    {
        using (var play = new Play())
        {
            // Paused in the ignition's run-up: a tap after the resume waits for the first stage.
            string flight = play.Run("wait 2\nclick ButtonStartIgnition\nwait 3.1\nkey Escape");
            float height = Rocket.Instance.transform.position.y;
            play.Run("wait 1");
            Assert.Equal(height, Rocket.Instance.transform.position.y);
            play.Run("key Escape\ntap\nwait 0.5");
            Assert.NotEqual(height, Rocket.Instance.transform.position.y);
            // No stage was dropped, because the tap came before the first stage was due.
            Assert.Equal(5, Rocket.Instance.Engines.Count);

            Program.Start(play.Data, RuntimePlatform.Android, 1);
            string menu = play.Run("wait 2\nkey Escape\ntexts");
            Assert.Contains("QuitText", menu);
            // On the menu, the first Escape only shows the quit text. The second one calls
            // Application.Quit.
            Assert.False(EngineHost.QuitRequested);
            Assert.Contains("Application.Quit", play.Run("key Escape"));
            Assert.True(EngineHost.QuitRequested);
        }
    }
}
