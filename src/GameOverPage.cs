/*
 * Shows the end-of-run screen after either an explosion or a peak; both run the same timed
 * sequence. That sequence prepares the buttons, opens the page, re-enables input and shows ads
 * unless no-ads is owned. While enabled, the page listens to static ad and sign-in events and
 * reacts only in the GameOver state, toggling social buttons and reporting rewarded-video results.
 * It also opens an external social page and restarts the level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameOverPage : UIPage 
{
    public Text m_topic;
    public Transform m_retryButton;

    public GameObject m_rewardButton;
    public Text m_rewardText;

    public RectTransform m_squarePos;

    public GameObject m_adResultContent;
    public Text m_adResultText;

    public GameObject[] m_socialButtons;

    void OnEnable()
    {
        // Handlers are attached here and removed in OnDisable as matching pairs, so the static
        // events do not call into a disabled page.
        AdManager.OnRewardedAdSuccess += OnRewardedVideoSuccess;
        AdManager.OnRewardedAdFailed += OnRewardedVideoFailed;
        SocialManager.OnSignOut += OnSignOut;
        SocialManager.OnSignIn += OnSignIn;
    }

    void OnDisable()
    {
        AdManager.OnRewardedAdSuccess -= OnRewardedVideoSuccess;
        AdManager.OnRewardedAdFailed -= OnRewardedVideoFailed;
        SocialManager.OnSignOut -= OnSignOut;
        SocialManager.OnSignIn -= OnSignIn;
    }

    public void SetTopic(string text)
    {
        m_topic.text = text;
    }

    public void OnRocketExplosion()
    {
        StartCoroutine(EndSequence());
    }

    public void OnPeakAchieved()
    {
        StartCoroutine(EndSequence());
    }

    IEnumerator EndSequence()
    {
        m_topic.gameObject.SetActive(false);
        m_rewardText.text = ResourceManager.GetAdRewardCoinAmount().ToString();

        // The reward button is hidden when no rewarded video should be offered; otherwise it stays
        // active and only its scale is zeroed below.
        if (!AdManager.ShouldShowRewardedVideoOption())
        {
            m_rewardButton.SetActive(false);
        }

        m_rewardButton.transform.localScale = new Vector3(0.0f, 0.0f, 1f);
        m_retryButton.localScale = new Vector3(0,0,1);

        yield return new WaitForSeconds(1);

        // Social buttons are hidden here when no user is signed in. OnSignIn turns them back on if
        // a sign-in arrives later during game over.
        if (!Social.Active.localUser.authenticated)
        {
            OnSignOut();
        }
        Open();
        UserInput.SetInput(true);
        
        if (!SaveData.OwnsNoAds())
        {
            AdManager.ShowKetchappSquare();
            AdManager.ShowInterstitial();
        }


        yield return new WaitForSeconds(1);
        m_topic.gameObject.SetActive(true);
    }

    void OnSignIn()
    {
        if(GameManager.State != GameState.GameOver)
        {
            return;
        }

        for (int i = 0; i < m_socialButtons.Length; i++)
        {
            m_socialButtons[i].SetActive(true);
        }
    }

    void OnSignOut()
    {
        if(GameManager.State != GameState.GameOver)
        {
            return;
        }

        for (int i = 0; i < m_socialButtons.Length; i++)
        {
            m_socialButtons[i].SetActive(false);
        }
    }

    public void ShowRewardedVideo()
    {
        // Audio is switched off for the video. The success and failure handlers turn it back on
        // only if the saved audio setting is on.
        AudioManager.SetAudioState(false, false);
        AdManager.ShowRewardedVideo();
    }

    void OnRewardedVideoSuccess()
    {
        // Ad events are static and may arrive outside game over; they are ignored then, so no
        // coins are granted in that case.
        if (GameManager.State != GameState.GameOver)
        {
            return;
        }

        if (SaveData.AudioEnabled()) AudioManager.SetAudioState(true);
        m_adResultContent.SetActive(true);
        m_adResultText.text = ResourceManager.GetAdRewardCoinAmount().ToString() + " coins received!";
        // The amount that was shown is the amount added, and the next video is fetched afterwards.
        ResourceManager.AddCoins(ResourceManager.GetAdRewardCoinAmount());
        AdManager.FetchRewardedVideo();
    }

    void OnRewardedVideoFailed()
    {
        if (GameManager.State != GameState.GameOver)
        {
            return;
        }

        if (SaveData.AudioEnabled()) AudioManager.SetAudioState(true);
        m_adResultContent.SetActive(true);
        m_adResultText.text = "Wait and try again!";
    }

    public void CloseAdResult()
    {
        m_adResultContent.SetActive(false);
    }

    public void OpenFacebook()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            OpenFacebookIOS();
        }
        else
        {
            OpenFacebookAndroid();
        }
    }

    private void OpenFacebookIOS()
    {
        // The installed-app check returns an int, where 1 counts as installed; any other value
        // opens the web page instead.
        bool installedApp = CheckInstalledApps.FBAppInstalled() == 1;
        if (installedApp)
        {
            Application.OpenURL("fb://profile/100000000000001");
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/100000000000001");
        }
    }

    private void OpenFacebookAndroid()
    {
        if (checkPackageAppIsPresent("com.facebook.katana"))
        {
            Application.OpenURL("fb://page/100000000000001");
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/100000000000001");
        }
    }

    /// <summary>
    /// Walks the installed-package list from the Android package manager through JNI and compares
    /// each packageName with the given one. It returns true on the first match, and false when
    /// nothing matches or the list is empty.
    /// </summary>
    private bool checkPackageAppIsPresent(string package)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject apps = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int size = apps.Call<int>("size");
        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject app = apps.Call<AndroidJavaObject>("get", i);
            string pckg = app.Get<string>("packageName");

            if (pckg.CompareTo(package) == 0)
                return true;
        }
        return false;
    }

    public void Restart()
    {
        KetchappPromo.RemoveKetchappSquare();
        SceneHandler.RestartLevel();
    }
}
