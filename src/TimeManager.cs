/*
 * Measures how long the app was away by storing a UTC time stamp in PlayerPrefs. Awake computes
 * the gap from any stamp saved earlier. On pause it first raises OnApplicationPaused so listeners
 * can save, then writes the stamp. On resume it computes the gap again, passes it to
 * OnApplicationUnpaused and shows the welcome page when the ingame UI exists.
 */
using System;
using UnityEngine;

public class TimeManager : SingletonBehaviour<TimeManager>
{
    public static Action<int> OnApplicationUnpaused;
    public static Action OnApplicationPaused;

    public int SecondsSinceSuspend { get; private set; }

    public override void Awake()
    {
        base.Awake();

        if (PlayerPrefs.HasKey("SuspendTimeStamp"))
        {
            DateTime pauseTime = ConvertStringToDateTime(PlayerPrefs.GetString("SuspendTimeStamp"));
            SecondsSinceSuspend = SecondsBetweenDateTimes(DateTime.UtcNow, pauseTime);
        }
    }

    public void SaveCurrentTimeStamp()
    {
        // Written in the current culture's default format and parsed back by Convert.ToDateTime
        // under the same culture.
        PlayerPrefs.SetString("SuspendTimeStamp", DateTime.UtcNow.ToString());
    }

    private int SecondsBetweenDateTimes(DateTime dt1, DateTime dt2)
    {
        // Positive when dt1 is later; fractions of a second are truncated toward zero.
        return (int)dt1.Subtract(dt2).TotalSeconds;
    }

    private DateTime ConvertStringToDateTime(string str)
    {
        return System.Convert.ToDateTime(str);
    }

    #region Unity Functions

    public void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (OnApplicationPaused != null)
            {
                OnApplicationPaused();
            }

            SaveCurrentTimeStamp();
        }
        else
        {
            // When SaveData reports the first launch, the resume only records that flag. It skips
            // the gap, the event and the welcome page.
            if (SaveData.IsFirstLaunchTime())
            {
                SaveData.SetFirstLaunch();
                return;
            }

            DateTime pauseTime = ConvertStringToDateTime(PlayerPrefs.GetString("SuspendTimeStamp"));
            SecondsSinceSuspend = SecondsBetweenDateTimes(DateTime.UtcNow, pauseTime);

            if (OnApplicationUnpaused != null)
            {
                OnApplicationUnpaused(SecondsSinceSuspend);
            }

            // Show Welcome Panal
            if (IngameUIManager.Instance != null)
            {
                IngameUIManager.Instance.ShowWelcomePage();
            }
        }
    }

    #endregion
}
