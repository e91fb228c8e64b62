/*
 * Drives the menu page's controls for buying engine pieces, customization, rank and the people in
 * the rocket. Start sets everything from save data and resource state, and Open calls it again so
 * each reopen refreshes the page. While the page is enabled, coin changes rerun the affordability
 * check and people changes update the rocket count. The countdown hides the menu controls, the
 * peak and explosion bring the best score back, and the peak and DoUnload credit people to the
 * next planet.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System;

public class MainPage : UIPage 
{
    public BestScoreDisplay m_bestScoreDisplay;
    public GameObject m_addPieceButton;
    public GameObject m_customizationButton;

    public GameObject m_nextPiecePriceContainer;
    public Text m_nextPiecePriceText;
    public Image m_capsuleIcon;

    public GameObject m_flickerCustomization;

    public GameObject m_buttonAddPeople;
    public GameObject m_peopleInRocketContent;
    public GameObject m_buttonMarsTutorial;
    public Text m_peopleInRocketText;
    public GameObject m_buttonPlanets;
    public GameObject m_spinnerButton;

    public Animation m_peopleInRocketAnimator;
    public AnimationClip m_peopleMoveToTopClip;

    public GameObject m_rankContent;
    public Text m_rankName;
    public Text m_rankNumber;

    public void Start()
    {
        HideNextPieceContainer();
        // The price is shown only while engine pieces remain to buy, judged against the length of
        // the rocket's engine setup.
        if (SaveData.GetEngineCount() < Rocket.Instance.EngineSetup.Length)
        {
            m_nextPiecePriceText.text = ResourceManager.GetNextPiecePrice().ToString();
            CheckFinances(0);
        }
        else
        {
            m_addPieceButton.SetActive(false);
            HideNextPieceContainer();
        }
        UpdateCustomizationIcon();
        UpdateAddPieceButton();

        CheckFlickerings(0);

        InitializeRank();

        m_buttonAddPeople.GetComponent<ButtonAddPeople>().CheckFinance(0);

        // The people panel stays hidden when no one is aboard; UpdatePeopleInRocket turns it back
        // on when the count changes.
        if (ResourceManager.CurrentPeopleInRocket <= 0)
        {
            m_peopleInRocketContent.SetActive(false);
        }

        var isMarsEnabled = GameManager.IsPlanetEnabled(Planet.Type.Mars);

        m_buttonPlanets.SetActive(isMarsEnabled);
    }

    void OnEnable()
    {
        ResourceManager.OnCoinAmountChanged += CheckFinances;
        ResourceManager.OnPeopleAmountChangedInRocket += UpdatePeopleInRocket;
    }

    void OnDisable()
    {
        ResourceManager.OnCoinAmountChanged -= CheckFinances;
        ResourceManager.OnPeopleAmountChangedInRocket -= UpdatePeopleInRocket;
    }

    public void SetButtonsAfterLanding()
    {
        if (GameManager.CurrentPlanet.Origin == Planet.Type.Earth)
        {
            m_buttonPlanets.SetActive(true);
        }
    }

    /// <summary>
    /// The change argument is unused; the check reads the current coins. It does nothing outside
    /// the menu, so coin changes during a flight leave the buttons alone. For example, a price of
    /// 100 with 60 coins and 2 of 5 pieces owned shows the price container and hides the add
    /// button; at 150 coins the button returns.
    /// </summary>
    void CheckFinances(int change)
    {
        if (GameManager.State != GameState.InMenu)
        {
            return;
        }

        if (!ResourceManager.HasEnoughCoins(ResourceManager.GetNextPiecePrice()) && SaveData.GetEngineCount() < Rocket.Instance.EngineSetup.Length)
        {
            m_nextPiecePriceContainer.SetActive(true);
            m_addPieceButton.SetActive(false);
        }
        else
        {
            m_nextPiecePriceContainer.SetActive(false);
            m_addPieceButton.SetActive(true);
        }

        UpdateAddPieceButton();

        CheckFlickerings(0);
    }

    void InitializeRank()
    {
        Rank rank = Ranks.GetCurrentRank();
        m_rankName.text = rank.Title.ToUpper();
        // Rank indexes start at 0 but are shown from 1, so index 0 displays "1".
        m_rankNumber.text = (rank.Index + 1).ToString();
    }

    public void UpdatePeopleInRocket()
    {
        m_peopleInRocketContent.SetActive(true);
        m_peopleInRocketText.text = ResourceManager.CurrentPeopleInRocket.ToString();
    }

    public override void Open()
    {
        base.Open();
		Start();
    }


    void UpdateAddPieceButton()
    {
        m_addPieceButton.GetComponent<ButtonAddPiece>().Start();
    }

    public void CheckFlickerings(int change = 0)
    {
        // The flicker is switched off first, so it stops as soon as coins drop below the item cost
        // or every item is owned.
        m_flickerCustomization.SetActive(false);

        if (ResourceManager.HasEnoughCoins(ResourceManager.CustomizationItemCost) && !SaveData.HasPlayerGotAllCustomizationItems())
        {
            m_flickerCustomization.SetActive(true);
        }
    }

    public void UpdateCustomizationIcon()
    {
        m_capsuleIcon.sprite = SaveData.GetLastUsedCustomizationItem().Sprite;
    }

    public void HideNextPieceContainer()
    {
        m_nextPiecePriceContainer.SetActive(false);
    }

    public void OnStartCountdown()
    {
        HideNextPieceContainer();
        m_bestScoreDisplay.Hide();
        m_addPieceButton.SetActive(false);
        m_customizationButton.SetActive(false);
        m_rankContent.SetActive(false);

        m_buttonAddPeople.SetActive(false);
        m_buttonMarsTutorial.SetActive(false);
        m_buttonPlanets.SetActive(false);
        m_spinnerButton.SetActive(false);
        m_peopleInRocketAnimator.Play(m_peopleMoveToTopClip.name);
    }

    public void OnPeakAchieved()
    {        
        m_bestScoreDisplay.Show();

        var newPeopleCount = ResourceManager.CurrentPeopleInRocket;

		// People are credited to the next planet on, from Earth to Mars and from Mars to Europa;
		// any other origin adds none. This call uses SaveNoAnimation, and CountPeopleDown passes
		// the same count with JustAnimate.
		if (GameManager.Instance.IsPlanetReached())
        {
            if(GameManager.CurrentPlanet.Origin == Planet.Type.Earth)
            {
                ResourceManager.AddPeopleOnMars(newPeopleCount, ResourceManager.AddStyle.SaveNoAnimation);
            }
            else if(GameManager.CurrentPlanet.Origin == Planet.Type.Mars)
            {
                ResourceManager.AddPeopleOnEuropa(newPeopleCount, ResourceManager.AddStyle.SaveNoAnimation);
            }
        }
    }

    public void OnExplosion()
    {
        m_bestScoreDisplay.Show();
    }

    public void DoUnload()
    {
        StartCoroutine(CountPeopleDown(true));
    }

    IEnumerator CountPeopleDown(bool success)
    {
        // The count is read before the waits and the loop, so the display counts down from the
        // number aboard at unload.
        var oldPeople = ResourceManager.CurrentPeopleInRocket;

        if (success && GameManager.Instance.IsPlanetReached())
        {
            if (GameManager.CurrentPlanet.Origin == Planet.Type.Earth)
            {                
                ResourceManager.AddPeopleOnMars(oldPeople, ResourceManager.AddStyle.JustAnimate);
            }
            else if (GameManager.CurrentPlanet.Origin == Planet.Type.Mars)
            {                
                ResourceManager.AddPeopleOnEuropa(oldPeople, ResourceManager.AddStyle.JustAnimate);
            }
        }

        yield return new WaitForSeconds(1);

        m_bestScoreDisplay.Show();        
        m_bestScoreDisplay.UpdateScoreText();

        float timer = 0.0f;
        while (timer < 1.0F)
        {
            // The count drops linearly over 2 s because timer grows by half the frame time; for
            // example, 10 people show 5 at 1 s. Truncation shows 0 near the end, and the panel
            // hides a second later.
            float count = Mathf.Lerp(oldPeople, 0, timer);
            m_peopleInRocketText.text = ((int)count).ToString();
            timer += Time.deltaTime * 0.5f;
            yield return null;
        }

        yield return new WaitForSeconds(1);
        m_peopleInRocketContent.SetActive(false);
    }
}
