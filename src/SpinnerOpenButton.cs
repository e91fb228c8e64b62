/*
 * Button that opens the spinner page and toggles its free-spin badge; Start hides it for players
 * on Earth with at most five launches and fewer than seven engines.
 */
using UnityEngine;

public class SpinnerOpenButton : MonoBehaviour 
{
    public GameObject m_freeSpinNotification;

    void Start()
    {
        if(SaveData.GetLaunchTimes(Planet.Type.Earth) <= 5 && GameManager.CurrentPlanet.Origin == Planet.Type.Earth 
           && SaveData.GetEngineCount() < 7)
        {
           gameObject.SetActive(false);
        }
    }

    public void SetNotificationEnabled(bool enabled)
    {
        m_freeSpinNotification.SetActive(enabled);
    }

    public void OpenSpinnerPage()
    {
        SpinnerPage.Instance.Open();
    }
}
