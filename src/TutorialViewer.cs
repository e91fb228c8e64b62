/*
 * Shows tutorials either one at a time or as a swipeable set in a horizontal scroll snap.
 * ShowIndividualTutorial moves the chosen tutorial object under the single-tutorial parent and
 * hides the paging. ShowTutorials moves the three common tutorials back under the scroll parent in
 * fixed order and tells the scroll snap how many pages there are. Both refresh the people-on-Mars
 * texts and reset which tutorial objects are active before opening the page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class TutorialViewer : UIPage
{
    public enum Tutorial { HowToPlay, MarsUnlock, EuropaUnlock, AccessMars, WelcomeToMars };

    [Space(20)]
    public GameObject m_scrollRectParent;
    public Transform m_multipleTutorialParent;
    public Transform m_individualTutorialParent;
    public GameObject m_pagination;

    [Header("Common tutorials:")]
    public GameObject m_tutorialHowToPlay;
    public GameObject m_tutorialMarsColonization;
    public GameObject m_tutorialEuropaColonization;
    [Header("Individual tutorials:")]
    public GameObject m_tutorialAccessMars;
    public GameObject m_tutorialFirstTimeMars;
    [Header("Misc:")]
    public Text[] m_textsPeopleOnMars;
    public HorizontalScrollSnap m_scrollSnap;
    /// <summary>
    /// Page count for the scroll view: 1 for how-to-play plus one per enabled planet among Mars and
    /// Europa, recomputed in SetAllTutorialsEnabled.
    /// </summary>
    private int m_tutorialCount = 1;

    public void ShowIndividualTutorial(Tutorial tut)
    {
        switch (tut)
        {
            case Tutorial.HowToPlay:
                // Common tutorials can also be shown alone; they stay under the single parent
                // until ShowTutorials moves them back.
                InitializeIndividualTutorial(m_tutorialHowToPlay.transform);
                break;
            case Tutorial.MarsUnlock:
                InitializeIndividualTutorial(m_tutorialMarsColonization.transform);
                break;
            case Tutorial.EuropaUnlock:
                InitializeIndividualTutorial(m_tutorialEuropaColonization.transform);
                break;
            case Tutorial.AccessMars:
                InitializeIndividualTutorial(m_tutorialAccessMars.transform);
                break;
            case Tutorial.WelcomeToMars:
                InitializeIndividualTutorial(m_tutorialFirstTimeMars.transform);
                break;
        }
    }

    private void InitializeIndividualTutorial(Transform t)
    {
        UpdateTexts();
        // Everything is switched off first, individual tutorials included, so only t ends up
        // visible.
        SetAllTutorialsEnabled(false, false);

        m_individualTutorialParent.gameObject.SetActive(true);
        m_multipleTutorialParent.gameObject.SetActive(false);

        t.gameObject.SetActive(true);
        t.SetParent(m_individualTutorialParent);

        m_pagination.SetActive(false);
        m_scrollRectParent.SetActive(false);

        Open();
    }

    public void ShowTutorials()
    {
        UpdateTexts();
        SetAllTutorialsEnabled(true, false);

        m_individualTutorialParent.gameObject.SetActive(false);
        m_multipleTutorialParent.gameObject.SetActive(true);

        m_tutorialHowToPlay.transform.SetParent(m_multipleTutorialParent);
        m_tutorialMarsColonization.transform.SetParent(m_multipleTutorialParent);
        m_tutorialEuropaColonization.transform.SetParent(m_multipleTutorialParent);

        // Moving each to the last sibling in turn leaves them in how-to-play, Mars, Europa order
        // at the end of the list.
        m_tutorialHowToPlay.transform.SetAsLastSibling();
        m_tutorialMarsColonization.transform.SetAsLastSibling();
        m_tutorialEuropaColonization.transform.SetAsLastSibling();

        m_pagination.SetActive(true);
        m_scrollRectParent.SetActive(true);

        // With Mars enabled and Europa not, the count is 2, matching the two active pages.
        m_scrollSnap.Initialize(m_tutorialCount);

        Open();
    }

    private void SetAllTutorialsEnabled(bool enabled, bool individuals)
    {
        // Enabled planets are counted even when enabled is false, so the count follows unlocked
        // planets, not visibility.
        m_tutorialCount = 1;

        m_tutorialHowToPlay.SetActive(enabled);

        bool marsEnabled = GameManager.IsPlanetEnabled(Planet.Type.Mars);
        // A planet's tutorial is shown only when the list is on and the planet is enabled.
        m_tutorialMarsColonization.SetActive(enabled && marsEnabled);
        if (marsEnabled)
            m_tutorialCount++;

        bool europaEnabled = GameManager.IsPlanetEnabled(Planet.Type.Europa);
        m_tutorialEuropaColonization.SetActive(enabled && europaEnabled);
        if (europaEnabled)
            m_tutorialCount++;

        // Both callers pass false, so these stay hidden unless InitializeIndividualTutorial turns
        // one on afterward.
        m_tutorialAccessMars.SetActive(individuals);
        m_tutorialFirstTimeMars.SetActive(individuals);
    }

    private void UpdateTexts()
    {
        for (int i = 0; i < m_textsPeopleOnMars.Length; i++)
        {
            // Every bound text gets the same current Mars population.
            m_textsPeopleOnMars[i].text = ResourceManager.CurrentPeopleInMars.ToString();
        }
    }
}
