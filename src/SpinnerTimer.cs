/*
 * Counts down to the next free spin. The remaining time is static, so every instance shares it.
 * InitializeTime and the unpause handler load the saved value and subtract the seconds the app was
 * away. Update subtracts frame time and shows hours, minutes and seconds, and pausing saves what
 * is left. A free spin counts as available once the time is zero or less.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpinnerTimer : MonoBehaviour
{
    private static string m_keyID = "SpinnerTimeLeft";

    public Action OnFreeSpinEnabled;
    public static float TimeLeftForSpinInSeconds { get; private set; }

    public static bool FreeSpinActive { get { return (TimeLeftForSpinInSeconds <= 0f); } }

    public GameObject m_content;
    public Text m_hours;
    public Text m_minutes;
    public Text m_seconds;

    public static void InitializeTime()
    {
        float passedTime = TimeManager.Instance.SecondsSinceSuspend;
        // With no saved value the full cooldown is assumed. A saved 3600 with 600 seconds away
        // leaves 3000.
        float cachedTimeToSpin = PlayerPrefs.GetFloat(m_keyID, Constants.FreeSpinCooldownInSeconds);
        // This reads TimeManager's SecondsSinceSuspend, so it needs TimeManager.Awake to have run.
        TimeLeftForSpinInSeconds = cachedTimeToSpin - passedTime;
    }

    private void OnEnable()
    {
        TimeManager.OnApplicationPaused += OnPause;
        TimeManager.OnApplicationUnpaused += OnUnpause;
    }

    private void OnDisable()
    {
        TimeManager.OnApplicationPaused -= OnPause;
        TimeManager.OnApplicationUnpaused -= OnUnpause;
    }

    public void SetEnabled(bool enabled)
    {
        m_content.SetActive(enabled);
    }

    private void OnPause()
    {
        // Save 
        PlayerPrefs.SetFloat(m_keyID, TimeLeftForSpinInSeconds);
    }

    private void OnUnpause(int secondsSinceSuspend)
    {
        float cachedTimeToSpin = PlayerPrefs.GetFloat(m_keyID, Constants.FreeSpinCooldownInSeconds);
        TimeLeftForSpinInSeconds = cachedTimeToSpin - secondsSinceSuspend;
    }

    private void Update()
    {
        // The value keeps falling below zero; FreeSpinActive only checks for zero or less.
        TimeLeftForSpinInSeconds -= Time.deltaTime;
        // Truncates toward zero, so 59.9 shows as 59 seconds.
        SetTime((int)TimeLeftForSpinInSeconds);
    }

    public void SetTime(int seconds)
    {
        m_hours.text = TimeFormat.GetTimeAsString(seconds, TimeFormat.Type.Hours);
        m_minutes.text = " " + TimeFormat.GetTimeAsString(seconds, TimeFormat.Type.Minutes);
        m_seconds.text = " " + TimeFormat.GetTimeAsString(seconds, TimeFormat.Type.Seconds);
    }

    public void ResetTimer()
    {
        // The full cooldown, the same default used when nothing is saved.
        TimeLeftForSpinInSeconds = Constants.FreeSpinCooldownInSeconds;
        PlayerPrefs.SetFloat(m_keyID, Constants.FreeSpinCooldownInSeconds);
    }

    public static void SetTimerToZero()
    {
        TimeLeftForSpinInSeconds = 0f;
        // Saved as well, so a later load or unpause starts from zero minus the time away.
        PlayerPrefs.SetFloat(m_keyID, TimeLeftForSpinInSeconds);
    }
}
