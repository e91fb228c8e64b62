/*
 * Wraps Unity's Social API over Google Play Games. LeaderboardID maps an enum to platform
 * leaderboard strings by position. SocialManager survives scene loads and activates Play Games at
 * Start. It then authenticates, on Android only when the saved choice asks for it and elsewhere
 * every time. Report and UI calls return quietly while the local user isn't authenticated. A
 * coroutine polls authentication every half second outside flight and countdown. It saves the
 * result as the authentication choice and raises OnSignIn or OnSignOut on every tick, not only on
 * change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

public static class LeaderboardID
{
    public enum ID
    {
        HighscoreEarth,
        HighscoreMars
    }

    /// <summary>
    /// Order must match the ID enum, because GetPlatformID indexes by the enum's integer value:
    /// HighscoreMars (1) yields the second entry.
    /// </summary>
    public static readonly string[] PlatformIDs = new string[] 
    {
        "LEADERBOARD_ID_HIGHSCORE_EARTH",
        "LEADERBOARD_ID_HIGHSCORE_MARS", 
    };

    public static string GetPlatformID(ID id)
    {
        return PlatformIDs[(int)id];
    }
}

public class SocialManager : MonoBehaviour
{

#region Events

    public static Action OnSignOut;
    public static Action OnSignIn;
#endregion

    void Start()
    {
        // Keeps this manager and its polling coroutine alive across scene loads.
        DontDestroyOnLoad(this);

        var config = new PlayGamesClientConfiguration.Builder().Build();
        // Play Games is initialized and activated before any Authenticate call so that
        // Social.localUser goes through it.
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);

        GooglePlayGames.PlayGamesPlatform.Activate();

        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android a saved false choice skips the login prompt at launch; Authenticate and
            // SignoutCheck keep that choice current.
            if(SaveData.WantsToAuthenticate())
            {
                Authenticate();
            }
        }
        else
        {
            Authenticate();
        }

        StartCoroutine(SignoutCheck());
    }

    public static void Authenticate()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                // Every attempt's result becomes the saved choice, so a failed login also turns
                // off the automatic attempt on the next Android launch.
                SaveData.SaveAuthenticationChoice(true);

                Debug.Log("Authentication successful");
            }
            else
            {
                SaveData.SaveAuthenticationChoice(false);

                Debug.Log("Authentication failed");
            }
        });
    }

    public static void ReportProgress(string id, double progress)
    {
        if (!Social.localUser.authenticated) 
        {
            return;
        }

        Social.ReportProgress(id, progress, (bool success) => 
        {
            if (success)
            {
                Debug.Log("Reported: " + id + " with progress: " + progress + " State: " + success);
            }
            else
            {
                Debug.Log("Failed to report: " + id);
            }
        });
    }

    public static void ReportHighscore(long score, LeaderboardID.ID id)
    {
        if (!Social.localUser.authenticated) 
        {
            return;
        }

        Social.ReportScore(score, LeaderboardID.GetPlatformID(id), (bool success) => 
        {
            
        });
    }

    public static void ShowAchievementsUI()
    {
        if (!Social.localUser.authenticated) 
        {
            return;
        }

        Social.ShowAchievementsUI();
    }

    public static void ShowLeaderboardUI()
    {
        if (!Social.localUser.authenticated) 
        {
            return;
        }

        Social.ShowLeaderboardUI();
    }

    private IEnumerator SignoutCheck()
    {
        // On iOS the poll never runs, so OnSignIn and OnSignOut are never raised there.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            yield break;
        }

        while(true)
        {
            if (!Social.localUser.authenticated)
            {
                // While flying or counting down, the check is deferred in half-second steps
                // without saving or raising events.
                if(GameManager.State == GameState.Flying || GameManager.State == GameState.InCountdown)
                {
                    yield return new WaitForSeconds(0.5f);
                    continue;
                }

                // This branch repeats every tick while the user stays signed out, so handlers must
                // tolerate repeated events.
                SaveData.SaveAuthenticationChoice(false);

                if(OnSignOut != null)
                {
                    OnSignOut();
                }
            }
            else
            {
                if(GameManager.State == GameState.Flying || GameManager.State == GameState.InCountdown)
                {
                    yield return new WaitForSeconds(0.5f);
                    continue;
                }

                SaveData.SaveAuthenticationChoice(true);

                if(OnSignIn != null)
                {
                    OnSignIn();
                }
            }
            // Both branches share this half-second interval before the next check.
            yield return new WaitForSeconds(0.5f);
        }
    }
}
