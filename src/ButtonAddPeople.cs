/*
 * Sells people for the rocket from a press-and-hold button. Pressing buys once and starts a
 * coroutine that keeps buying at a rising rate until the pointer is released. Each purchase
 * rereads the current price, rewrites every price label and re-evaluates affordability.
 * Affordability is also rechecked on every coin change, switching between the active and inactive
 * content.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonAddPeople : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Text[] m_priceTexts;
    public GameObject m_contentActive;
    public GameObject m_contentNotActive;
    public GameObject m_tutorial;

    private Coroutine m_holdRoutine;

    /// <summary>
    /// Runs as a coroutine. The labels and affordability are set at once, while the Mars check and
    /// the extra person wait 0.02 s.
    /// </summary>
    private IEnumerator Start()
    {
        for (int i = 0; i < m_priceTexts.Length; i++)
        {
            m_priceTexts[i].text = ResourceManager.CurrentPeoplePrice.ToString();
        }
        CheckFinance();

        yield return new WaitForSeconds(0.02f);

        if (GameManager.IsPlanetEnabled(Planet.Type.Mars))
        {
            // Add first one for free!
            ResourceManager.AddPeopleToRocket(0, true);

            // The tutorial appears only on a Mars-enabled start and only while the save says it
            // has not been shown; Buy hides it again.
            if (!SaveData.HasAddPeopleTutorialBeenShown())
            {
                m_tutorial.SetActive(true);
            }
        }
    }

    private void OnEnable()
    {
        ResourceManager.OnCoinAmountChanged += CheckFinance;
    }

    private void OnDisable()
    {
        ResourceManager.OnCoinAmountChanged -= CheckFinance;
    }

    #region HoldButton
    public void OnPointerDown(PointerEventData data)
    {
        Buy();
        // Any earlier hold loop is stopped first, so two loops never buy side by side.
        if (m_holdRoutine != null)
        {
            StopCoroutine(m_holdRoutine);
        }

        m_holdRoutine = StartCoroutine(Hold());
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (m_holdRoutine != null)
        {
            StopCoroutine(m_holdRoutine);
        }
    }

    /// <summary>
    /// After the 0.225 s delay the counter starts at 50. So 11 buys come 0.125 s apart (50 down to
    /// 40), the next 40 come 0.07 s apart (39 to 0), and all later ones 0.035 s apart until
    /// release.
    /// </summary>
    private IEnumerator Hold()
    {
        yield return new WaitForSeconds(0.225f);
        int timesToSpeedUp = 50;

        while (true)
        {
            if (timesToSpeedUp >= 40)
            {
                yield return new WaitForSeconds(0.125f);
            }
            else if (timesToSpeedUp >= 0)
            {
                yield return new WaitForSeconds(0.07f);
            }
            else
            {
                yield return new WaitForSeconds(0.035f);
            }
            timesToSpeedUp--;
            // A failed purchase does not end the loop; Buy just does nothing while coins are
            // short.
            Buy();
        }
    }
    #endregion

    public void Buy()
    {
        if (ResourceManager.HasEnoughCoins(ResourceManager.CurrentPeoplePrice))
        {
            ResourceManager.DeductCoins(ResourceManager.CurrentPeoplePrice);
            ResourceManager.AddPeopleToRocket(1);

            for (int i = 0; i < m_priceTexts.Length; i++)
            {
                m_priceTexts[i].text = ResourceManager.CurrentPeoplePrice.ToString();
            }
            // Affordability is judged against the price read after this purchase, the same value
            // just written to the labels.
            CheckFinance();

            AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.spawnPeople, 0.5f);
            m_tutorial.SetActive(false);
        }
    }

    /// <summary>
    /// The int argument is not used; it gives the method the shape needed to subscribe to
    /// OnCoinAmountChanged.
    /// </summary>
    public void CheckFinance(int change = 0)
    {
        bool hasEnoughCoins = ResourceManager.CurrentCoinAmount >= ResourceManager.CurrentPeoplePrice;
        SetActive(hasEnoughCoins);
    }

    public void SetActive(bool active)
    {
        m_contentActive.SetActive(active);
        m_contentNotActive.SetActive(!active);
    }
}
