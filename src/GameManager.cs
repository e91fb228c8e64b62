/*
 * Holds the shared game state: the current planet, the game state, and the score, which Update
 * takes each frame from the rocket's height. On the first frame the rocket is below its highest
 * point, the score stops changing, the best score is saved, the UI, achievements, music and sounds
 * react, and GameOver(true) runs. GameOver reports a leaderboard score, turns off input, takes a
 * screenshot and raises OnGameOver. LoadPlanet sets a static flag, so the next scene's Start
 * raises OnPlanetHasChanged once. The static planet checks decide which destinations are enabled
 * or reachable.
 */
using System.Linq;
using UnityEngine;
using System;

public class GameManager : SingletonBehaviour<GameManager> {

    public enum EndSituation { NoRecord, NewRecord, Explosion, LandedOnPlanet }

    public static Action OnGameOver;
    public static Action OnIgnition;
    public static Action OnPlanetHasChanged;

    public static GameState State;
    public static Planet CurrentPlanet { get; private set; }
    public EndSituation EndReason { get; private set; }
    public int Score { get; private set; }

    int m_peakScore;
    bool m_peakAchieved;

    /// <summary>
    /// Static so it survives the scene load started by LoadPlanet; Start in the new scene reads it
    /// and clears it.
    /// </summary>
    static bool m_planetHasChanged = false;

    public LeaderboardID.ID m_leaderboardID;


    public override void Awake() {
        base.Awake();
        // The saved planet is restored in Awake so that any Start method reading CurrentPlanet
        // sees it.
        CurrentPlanet = SaveData.GetCurrentPlanet();
    }

    private void Start() {
        IngameUIManager.Instance.ButtonPlanets.SetPlanet(CurrentPlanet.Origin, ButtonPlanets.Type.ChangePlanetButton);

        if (m_planetHasChanged && OnPlanetHasChanged != null) {
            OnPlanetHasChanged();
        }

        m_planetHasChanged = false;

        SetState(GameState.WaitingIgnition);
    }

    public static void SetState(GameState state) {
        State = state;

        // Only InCountdown raises an event; every other state is just stored.
        if (GameState.InCountdown == State) {
            if (OnIgnition != null) {
                OnIgnition();
            }
        }
    }

    public static void SetPlanet(Planet planet) {
        CurrentPlanet = planet;
    }

    void Update() {
        // The height times ScoreModifier is cut down to an int, and m_peakScore only ever grows.
        m_peakScore = Mathf.Max(m_peakScore, (int)(Rocket.Instance.transform.position.y * Constants.ScoreModifier));

        if (!m_peakAchieved) {
            // This compares the stored integer peak with the current height, which is not cut down
            // to an int. For example, a peak stored as 100 from 100.9 is detected as soon as the
            // height gives 99.9.
            if (m_peakScore > Rocket.Instance.transform.position.y * Constants.ScoreModifier) {
                m_peakAchieved = true;
                // Score still equals the peak here, because it was copied from m_peakScore last
                // frame and the peak has not grown since.
                SaveData.SaveBestScore(Score);
                IngameUIManager.Instance.OnPeakAchieved();
                AchievementManager.Instance.OnPeakAchieved();

                if (IsPlanetReached()) {
                    Rocket.Instance.MoveToMars();
                    AudioManager.Instance.PlayMarsMusic();
                }

                IngameUIManager.Instance.GameOverPage.SetTopic(Constants.GetSuccessText());

                // The best was saved above, so a weighted score that reached it is a new record.
                bool recordBeaten = SaveData.GetBestScore() <= Score * CurrentPlanet.ScoreMultiplier;
                if (!recordBeaten) {
                    AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.normalScore);
                }
                else {
                    EndReason = GameManager.EndSituation.NewRecord;
                    string newRecordWord = Rocket.Instance.CurrentItem.NewHighscoreText;
                    IngameUIManager.Instance.GameOverPage.SetTopic(newRecordWord);
                    AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.newHighscore);
                }

                AudioManager.Instance.StopBeepLoop();

                // m_peakAchieved stays true from now on, so this block and GameOver(true) run at
                // most once for this instance.
                GameOver(true);
            }
        }
        // After the peak, Score stops following m_peakScore.
        if (!m_peakAchieved) {
            Score = m_peakScore;
        }
    }

    public void SetEndReason(EndSituation endReason) {
        EndReason = endReason;
    }

    public void GameOver(bool success) {
        // The leaderboard receives the weighted score cut down to an int; for example, 1200 × 1.5
        // gives 1800.
        SocialManager.ReportHighscore((int)(Score * CurrentPlanet.ScoreMultiplier), m_leaderboardID);

        UserInput.SetInput(false);

        SharePlatform.Instance.TakeScreenshot(0.5f);

        // A failed flight also saves the best score, and it replaces EndReason and the game-over
        // topic with the explosion values.
        if (!success) {
            EndReason = EndSituation.Explosion;
            SaveData.SaveBestScore(Score);
            string explodeWord = Rocket.Instance.CurrentItem.ExplodeText;
            IngameUIManager.Instance.GameOverPage.SetTopic(explodeWord);
        }

        if (OnGameOver != null) {
            OnGameOver();
        }
    }

    public static bool IsPlanetEnabled(Planet.Type planet) {
        // Mars needs 9 saved engines only when starting from Earth. Europa depends on Mars being
        // reachable by people count, and every other planet is enabled.
        if (planet == Planet.Type.Mars) {
            if (CurrentPlanet.Origin != Planet.Type.Earth) {
                return true;
            }
            else {
                return (SaveData.GetEngineCount() >= 9);
            }
        }
        else if (planet == Planet.Type.Europa) {
            return IsPlanetAccessible(Planet.Type.Mars);
        }

        return true;
    }

    public static bool IsPlanetAccessible(Planet.Type planet) {
        return ResourceManager.CurrentPeopleInMars >= Planets.GetPlanet(planet).AccessPeopleCount;
    }

    public bool IsPlanetReached() {
        // The target defaults to Earth; the target is Mars when starting from Earth and Europa
        // when starting from Mars. The weighted score uses the multiplier looked up from Planets
        // for the origin.
        Planet planetToReach = Planets.GetPlanet(Planet.Type.Earth);
        if (CurrentPlanet.Origin == Planet.Type.Earth) {
            planetToReach = Planets.GetPlanet(Planet.Type.Mars);
        }
        else if (CurrentPlanet.Origin == Planet.Type.Mars) {
            planetToReach = Planets.GetPlanet(Planet.Type.Europa);
        }

        float multiplier = Planets.GetPlanet(CurrentPlanet.Origin).ScoreMultiplier;
        return (Score * multiplier >= planetToReach.ReachScore);
    }

    public bool IsPlanetReachedMinus() {

        Planet planetToReach = Planets.GetPlanet(Planet.Type.Earth);
        if (CurrentPlanet.Origin == Planet.Type.Earth) {
            planetToReach = Planets.GetPlanet(Planet.Type.Mars);
        } else if (CurrentPlanet.Origin == Planet.Type.Mars) {
            planetToReach = Planets.GetPlanet(Planet.Type.Europa);
        }

        float multiplier = Planets.GetPlanet(CurrentPlanet.Origin).ScoreMultiplier;
        // Same check as IsPlanetReached but 500 points early; for example, a ReachScore of 5000
        // passes at a weighted score of 4500.
        return (Score * multiplier >= planetToReach.ReachScore - 500);

    }

    public static void LoadPlanet(Planet planet) {
        m_planetHasChanged = true;
        // The planet is saved before loading, so GameManager.Awake in the loaded scene restores it
        // from SaveData; the callback then sets CurrentPlanet once the load finishes.
        SaveData.SaveCurrentPlanet(planet.Origin);
        SceneHandler.LoadSceneWithLoadingScreen(planet.Scene, () => {
            CurrentPlanet = planet;
        });
    }
}
