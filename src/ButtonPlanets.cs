/*
 * Shows one of three planet icons and, once, a planet-button tutorial tracked by a saved flag.
 * SetPlanet picks the icon from the planet and the button's role, and SetIcon hides all three
 * before showing the chosen one.
 */
using UnityEngine;

public class ButtonPlanets : MonoBehaviour
{
    public enum Type
    {
        ChangePlanetButton,
        PeopleDisplay,
    }

    public GameObject m_iconEarth;
    public GameObject m_iconMars;
    public GameObject m_iconEuropa;
    public GameObject m_tutorial;


    private void Start()
    {
        if (m_tutorial == null)
        {
            return;
        }

        bool isMarsAccessible = GameManager.IsPlanetAccessible(Planet.Type.Mars);
        // The flag is saved as soon as the tutorial is shown, so it appears on the first start
        // where Mars is accessible and not again.
        if (isMarsAccessible && ! PlayerPrefsX.GetBool("HasPlanetButtonTutorialShown"))
        {
            m_tutorial.SetActive(true);
            PlayerPrefsX.SetBool("HasPlanetButtonTutorialShown", true);
        }
    }

    /// <summary>
    /// The change-planet button shows the given planet, while the people display shows the next
    /// one: Earth gives Mars and Mars gives Europa. Any other planet leaves the icons as they are.
    /// </summary>
    public void SetPlanet(Planet.Type planet, Type type)
    {
        switch (planet)
        {
            case Planet.Type.Earth:
                if (type == Type.ChangePlanetButton)
                {
                    SetIcon(m_iconEarth);
                }
                else if (type == Type.PeopleDisplay)
                {
                    SetIcon(m_iconMars);
                }
                break;
            case Planet.Type.Mars:
                if (type == Type.ChangePlanetButton)
                {
                    SetIcon(m_iconMars);
                }
                else if (type == Type.PeopleDisplay)
                {
                    SetIcon(m_iconEuropa);
                }
                break;
        }
    }

    private void SetIcon(GameObject icon)
    {
        m_iconEarth.SetActive(false);
        m_iconMars.SetActive(false);
        m_iconEuropa.SetActive(false);

        icon.SetActive(true);
    }
}
