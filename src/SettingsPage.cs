/*
 * Runs the settings page. Start sets the audio toggle and, by platform, which social buttons show.
 * OnEnable and OnDisable attach and detach handlers for purchase-restore and sign-in events. A
 * restore swaps the button panel for a progress panel, and then for a result panel when IAPManager
 * reports back. A coroutine then calls Open after 1.25 seconds, which puts the four panels back on
 * the button panel. Sign-in events swap the sign-in button and the leaderboard and achievements
 * pair, but only at the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SocialPlatforms;

public class SettingsPage : UIPage
{
    public GameObject m_buttonsContent;
    public GameObject m_restoreContent;
    public GameObject m_restoredContent;
    public GameObject m_restoreFailedContent;

    public ToggleButton m_audioButton;

    public GameObject m_restoreButton;
    public GameObject m_signinButton;
    public GameObject m_leaderboardsButton;
    public GameObject m_achievementsButton;
    public GameObject m_buttonNoAds;

    private Coroutine m_restoreRoutine;

    private string m_urlIOS = "https://itunes.apple.com/app/example-app/id0000000000";
    private string m_urlAndroid = "https://play.google.com/store/apps/details?id=com.example.app";

    private void Start()
    {
        m_audioButton.SetState(SaveData.AudioEnabled());

        if(Application.platform == RuntimePlatform.Android)
        {
            //Restore purchases button isn't needed for Android, since GPS automatically does it
            m_restoreButton.SetActive(false);

            // On Android the sign-in button and the leaderboard/achievements pair are mutually
            // exclusive, chosen by whether the local user is already authenticated.
            bool signedIn = Social.localUser.authenticated;
            m_signinButton.SetActive(!signedIn);
            m_leaderboardsButton.SetActive(signedIn);
            m_achievementsButton.SetActive(signedIn);
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iOS the sign-in button is hidden and both social buttons shown; other platforms
            // keep the scene's defaults.
            m_signinButton.SetActive(false);
            m_leaderboardsButton.SetActive(true);
            m_achievementsButton.SetActive(true);
        }
    }

    public void RateThisApp()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(m_urlIOS);
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL(m_urlAndroid);
        }
        else
        {
            // Any platform other than iOS and Android falls back to the iOS store page.
            Application.OpenURL(m_urlIOS);
        }
    }

    private void OnEnable()
    {
        // Each += is matched by a -= in OnDisable, so a disabled page stops reacting and
        // re-enabling does not add handlers twice.
        IAPManager.OnRestoredPurchases += OnRestoredPurchases;
        IAPManager.OnRestoredFailed += OnRestoredFailed;

        SocialManager.OnSignOut += OnSignOut;
        SocialManager.OnSignIn += OnSignIn;
    }

    private void OnDisable()
    {
        IAPManager.OnRestoredPurchases -= OnRestoredPurchases;
        IAPManager.OnRestoredFailed -= OnRestoredFailed;

        SocialManager.OnSignOut -= OnSignOut;
        SocialManager.OnSignIn -= OnSignIn;
    }

    private void OnSignIn()
    {
        // Events outside the main menu are dropped; SocialManager's half-second poll raises them
        // again, so the buttons catch up on a later tick.
        if(GameManager.State != GameState.MainMenu)
        {
            return;
        }

        m_signinButton.SetActive(false);
        m_leaderboardsButton.SetActive(true);
        m_achievementsButton.SetActive(true);
    }

    private void OnSignOut()
    {
        if(GameManager.State != GameState.MainMenu)
        {
            return;
        }

        m_signinButton.SetActive(true);
        m_leaderboardsButton.SetActive(false);
        m_achievementsButton.SetActive(false);
    }

    public override void Open()
    {
        base.Open();
        
        // Resetting to the button panel is what lets AfterRestore leave the result panels by
        // calling Open.
        m_buttonsContent.SetActive(true);
        m_restoreContent.SetActive(false);
        m_restoredContent.SetActive(false);
        m_restoreFailedContent.SetActive(false);

        // The no-ads button is only ever hidden here, never re-shown by this page.
        if(SaveData.OwnsNoAds())
        {
            m_buttonNoAds.SetActive(false);
        }
    }

    public override void Close()
    {
        // Stops a pending AfterRestore so it cannot reopen the page after it closes.
        if(m_restoreRoutine != null)
        {
            StopCoroutine(m_restoreRoutine);
        }
        base.Close();
    }

    public void RestorePurchases()
    {
        // The progress panel stays up until IAPManager raises OnRestoredPurchases or
        // OnRestoredFailed.
        IAPManager.Instance.RestorePurchases();

        m_buttonsContent.SetActive(false);
        m_restoreContent.SetActive(true);
    }

    private void OnRestoredPurchases()
    {
        m_restoreContent.SetActive(false);
        m_restoredContent.SetActive(true);

        // The handle is kept so Close can cancel the delayed return to the buttons.
        m_restoreRoutine = StartCoroutine(AfterRestore());
    }

    private void OnRestoredFailed()
    {
        m_restoreContent.SetActive(false);
        m_restoreFailedContent.SetActive(true);

        m_restoreRoutine = StartCoroutine(AfterRestore());
    }

    private IEnumerator AfterRestore()
    {
        yield return new WaitForSeconds(1.25f);
        Open();
    }

    public void ToggleAudio()
    {
        // The button state is read back from SaveData rather than taken from the flipped value.
        AudioManager.SetAudioState(!SaveData.AudioEnabled(), true);
        m_audioButton.SetState(SaveData.AudioEnabled());
    }
}
