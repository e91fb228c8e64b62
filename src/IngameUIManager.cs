/*
 * Acts as the central in-game UI singleton: it holds references to the pages and routes game
 * events to them. BackButtonAction holds the current Escape handler, which Update invokes; pages
 * and sequences replace it as they open and close, and SetDefaultBackButtonAction resets it to the
 * quit dialog. Start sets up the menu for the loaded planet and queues first-time tutorials,
 * rank-up and welcome popups. The countdown, peak and explosion handlers hide or restore menu
 * elements.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class IngameUIManager : SingletonBehaviour<IngameUIManager>
{
	/// <summary>
	/// Null disables the back key, as GachaPage does during a reveal; Update checks for null before
	/// calling.
	/// </summary>
	public Action BackButtonAction;

	public CoinDisplay CoinDisplay;
    public PeopleDisplay PeopleDisplay;
    public MainPage MainPage;
    public CustomizationPage CustomizationPage;
    public GachaPage GachaPage;
    public SettingsPage SettingsPage;
    public GameOverPage GameOverPage;
    public TutorialViewer TutorialViewer;
    public TutorialPage MarsLockedTutorial;
    public Text[] m_enginePieceCountTexts;
    public QuitDialog QuitDialog;
    public RankPage RankPage;
    public WelcomePage WelcomePage;
    public GameObject m_dead;
    public RankUpPage RankUpPage;
    public PauseDialog PauseDialog;
    public ButtonPlanets ButtonPlanets;

    public Text m_planetText;
    public GameObject m_planetWelcome;

    public GameObject[] m_colonizationAssets;
    public GameObject[] m_notColonizationAssets;

    public GenericContainer TopButtons;

	void Start () 
    {
		SetDefaultBackButtonAction();
        CheckColonization();
        UpdateEnginePieceTexts();
        if (!SaveData.HasTutorialBeenShown())
        {
            TutorialViewer.ShowIndividualTutorial(TutorialViewer.Tutorial.HowToPlay);
        }

        if (GameManager.CurrentPlanet.Origin == Planet.Type.Mars && !SaveData.HasAccessedMarsBefore())
        {
            // The flag is saved before the tutorial is shown, so later loads of Mars skip this
            // welcome.
            SaveData.SetAccessedMarsBefore();
            TutorialViewer.ShowIndividualTutorial(TutorialViewer.Tutorial.WelcomeToMars);
        }

        if (SaveData.IsNewRankWaiting())
        {
            RankUpPage.Initialize();
        }

        // GameLaunched is cleared after use, so scene reloads within the same launch do not show
        // the welcome page again.
        if (Initializer.GameLaunched)
        {
            ShowWelcomePage();
            Initializer.GameLaunched = false;
        }

        AnimateWelcomeToPlanet();
	}

    void AnimateWelcomeToPlanet()
    {
        bool marsAccessible = GameManager.IsPlanetAccessible(Planet.Type.Mars);

        m_planetWelcome.SetActive(marsAccessible);

        if (!marsAccessible)
        {
            return;
        }

        m_planetWelcome.GetComponentInChildren<Animation>().Play();
        m_planetText.GetComponentInChildren<ColorFadeEffect>().StartSequence();
        // The text uses the enum name, so it reads "ON Earth" for Earth and "ON Mars" for Mars.
        m_planetText.text = "ON " + GameManager.CurrentPlanet.Origin.ToString();
    }

    public void ShowWelcomePage()
    {
        // Queued popups are cleared before the welcome page opens. The popup manager may be
        // absent, hence the null check.
        if (PopupManager.Instance != null)
        {
            PopupManager.Instance.ClearPopupStack();
        }

        int coins = ResourceManager.GetOfflineCoins();
        WelcomePage.Initialize(coins);
    }

    public void UpdateEnginePieceTexts()
    {
        for (int i = 0; i < m_enginePieceCountTexts.Length; i++)
        {
            // Every listed label gets the same text, built from the saved engine count.
            m_enginePieceCountTexts[i].text = "你拥有 " + SaveData.GetEngineCount() + " 个阶段";
        }
    }

    public void CheckColonization()
    {
        for (int i = 0; i < m_colonizationAssets.Length; i++)
        {            
            // The two asset groups are toggled oppositely on whether Mars is enabled: each object
            // in one group is switched on and each in the other is switched off.
            m_colonizationAssets[i].SetActive(GameManager.IsPlanetEnabled(Planet.Type.Mars));
        }
        for (int i = 0; i < m_notColonizationAssets.Length; i++)
        {
			m_notColonizationAssets[i].SetActive(!GameManager.IsPlanetEnabled(Planet.Type.Mars));
        }

        // This tutorial is shown on each call for as long as its shown flag stays unset in save
        // data.
        if (GameManager.IsPlanetEnabled(Planet.Type.Mars) && !SaveData.HasMarsColonizationTutorialBeenShown())
        {
            TutorialViewer.ShowIndividualTutorial(TutorialViewer.Tutorial.MarsUnlock);
        }
    }

    public void ShowButtonsOnPlanetAfterLanding()
    {
        MainPage.SetButtonsAfterLanding();
    }

	public void SetDefaultBackButtonAction()
	{
		BackButtonAction = OpenQuitDialog;
	}

	public void OpenQuitDialog()
	{
		QuitDialog.Open();
	}

    public void OnStartCountdown()
    {
        if (!SaveData.OwnsNoAds() && Application.platform != RuntimePlatform.WindowsPlayer)
        {
            AdManager.ShowBannerAd();
        }

		// During the flight Escape pauses the game; the peak and explosion handlers reset it to
		// the quit dialog.
		BackButtonAction = PauseDialog.Pause;

        TopButtons.Disappear();

        CoinDisplay.Hide();
        PeopleDisplay.Hide();
        MainPage.OnStartCountdown();

        m_planetWelcome.SetActive(false);
    }

    public void OnPeakAchieved()
    {
        GameOverPage.OnPeakAchieved();
        MainPage.OnPeakAchieved();
        CoinDisplay.Show();
        PeopleDisplay.Show();
        SetDefaultBackButtonAction();
    }

    public void OnRocketExplosion()
    {
        GameOverPage.OnRocketExplosion();
        MainPage.OnExplosion();
        CoinDisplay.Show();
        PeopleDisplay.Show();
        SetDefaultBackButtonAction();

        // The casualty object appears only when people were aboard the rocket at the explosion.
        if (ResourceManager.CurrentPeopleInRocket > 0)
        {
            m_dead.SetActive(true);
        }
    }

    public void OpenCustomizationPage()
    {
        m_planetWelcome.SetActive(false);

        TopButtons.Disappear();
        MainPage.Close();
        CustomizationPage.Open();
    }

    public void CloseCustomizationPage()
    {
        // The planet welcome hidden by OpenCustomizationPage is restored only when Mars is
        // accessible, matching the test in AnimateWelcomeToPlanet.
        if (GameManager.IsPlanetAccessible(Planet.Type.Mars))
        {
            m_planetWelcome.SetActive(true);
        }

        TopButtons.Appear();
        MainPage.Open();
        CustomizationPage.Close();
    }

    public void OpenGachaPage()
    {
        GachaPage.Open();
    }

    public void OpenSettings()
    {
        SettingsPage.Open();
    }

    public void OpenRankPage()
    {
        RankPage.Open();
    }

    public void OpenTutorial()
    {
        TutorialViewer.ShowTutorials();
    }

    public void OpenMarsLockedTutorial()
    {
        MarsLockedTutorial.Open();
    }

    private Coroutine m_marsScreenshotRoutine = null;
    public void ShareScreenshot()
    {
        // A landing share first takes a screenshot and waits, and the stored coroutine blocks a
        // second request until that share completes. Other end reasons share at once.
        if (GameManager.Instance.EndReason == GameManager.EndSituation.LandedOnPlanet)
        {
            if (m_marsScreenshotRoutine != null)
            {
                return;
            }

            m_marsScreenshotRoutine = StartCoroutine(MarsScreenshotSequence());
        }
        else
        {            
            SharePlatform.Instance.Share();
        }
    }

    IEnumerator MarsScreenshotSequence()
    {
        // The screenshot call gets 0.1 s, and the share waits 0.2 s after it; the routine field is
        // cleared only after sharing.
        SharePlatform.Instance.TakeScreenshot(0.1f);
        yield return new WaitForSeconds(0.2f);
        SharePlatform.Instance.Share();

        m_marsScreenshotRoutine = null;
    }

    public void OnSwipe(SwipeInput.Direction dir)
    {
        if (GameManager.State != GameState.InMenu)
        {
            return;
        }

        // Only a right swipe in the menu while customization is open does anything: it closes that
        // page. Other swipes are ignored.
        if (dir == SwipeInput.Direction.Right && CustomizationPage.IsOpen)
        {
            CloseCustomizationPage();
        }
    }

    public void PurchaseNoAds()
    {
        IAPManager.Instance.BuyPremium();
    }

    void Update()
    {
        // GetKeyUp fires once per release, so one press runs the action once; on Android the back
        // button reports as Escape.
        if (Input.GetKeyUp(KeyCode.Escape) && BackButtonAction != null)
        {
            BackButtonAction();
        }

        if (Application.platform == RuntimePlatform.WindowsPlayer && Input.GetKeyDown(KeyCode.M))
        {
            ResourceManager.AddCoins(37);
        }
    }

    public void ChangePlanet()
    {
        if (!GameManager.IsPlanetAccessible(Planet.Type.Mars))
        {
            TutorialViewer.ShowIndividualTutorial(TutorialViewer.Tutorial.AccessMars);
            return;
        }

        // Any origin other than Earth loads Earth, so the button toggles between the two planets.
        if (GameManager.CurrentPlanet.Origin == Planet.Type.Earth)
        {
            GameManager.LoadPlanet(Planets.GetPlanet(Planet.Type.Mars));
        }
        else
        {
            GameManager.LoadPlanet(Planets.GetPlanet(Planet.Type.Earth));
        }
    }
}
