/*
 * Shows how many people are on the planet after the current one (Mars from Earth, Europa from
 * Mars) and animates the number when ResourceManager reports a change. Start seeds the shown value
 * from save data. The change events feed AddToAmount, which starts a coroutine that first flashes
 * the added amount, then counts up from the last target to the saved total. oldCount carries the
 * previous target from one change to the next.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PeopleDisplay : MonoBehaviour
{
    public GameObject m_visuals;
    public Text m_amountText;
    public Text m_addAmountText;
    private float oldCount;
    private Coroutine m_countRoutine;

    public ButtonPlanets m_planets;

    private void Start()
    {
        // Stays 0 for any other origin, so the display then shows 0.
        int count = 0;

        if (GameManager.CurrentPlanet.Origin == Planet.Type.Earth)
            count = SaveData.GetPeopleAmountOnMars();
        else if (GameManager.CurrentPlanet.Origin == Planet.Type.Mars)
            count = SaveData.GetPeopleAmountOnEuropa();

        oldCount = count;
        m_amountText.text = count.ToString();
        m_addAmountText.gameObject.SetActive(false);

        m_planets.SetPlanet(GameManager.CurrentPlanet.Origin, ButtonPlanets.Type.PeopleDisplay);
    }

    public void Hide()
    {
        m_visuals.SetActive(false);
    }

    public void Show()
    {
        m_visuals.SetActive(true);
    }

    private void OnEnable()
    {
        // Both events go to the same handler; the total it reads depends only on the current
        // origin, not on which event fired.
        ResourceManager.OnPeopleAmountChangedOnMars += AddToAmount;
        ResourceManager.OnPeopleAmountChangedOnEuropa += AddToAmount;
    }

    private void OnDisable()
    {
        ResourceManager.OnPeopleAmountChangedOnMars -= AddToAmount;
        ResourceManager.OnPeopleAmountChangedOnEuropa -= AddToAmount;
    }

    /// <summary>
    /// The new total is read from save data, not built by adding add, so the count always lands on
    /// the stored value. A running count is stopped, and the next one starts from the last target
    /// rather than from the number shown mid-animation.
    /// </summary>
    private void AddToAmount(int add)
    {
        if (m_countRoutine != null)
            StopCoroutine(m_countRoutine);

        float count = 0;

        if (GameManager.CurrentPlanet.Origin == Planet.Type.Earth)
            count = SaveData.GetPeopleAmountOnMars();
        else if (GameManager.CurrentPlanet.Origin == Planet.Type.Mars)
            count = SaveData.GetPeopleAmountOnEuropa();

        m_countRoutine = StartCoroutine(CountSequence(oldCount, count, add));
        oldCount = count;
    }

    private IEnumerator CountSequence(float start, float end, int add)
    {
        // With add of 0 or less the flash text stays inactive, so its updates in the loop are not
        // seen.
        if (add > 0)
        {
            m_addAmountText.gameObject.SetActive(true);
            m_addAmountText.text = "+" + add.ToString();
            yield return new WaitForSeconds(1);
        }

        float time = 0;
        while (time < 1)
        {
            float count = Mathf.Lerp(start, end, time);
            m_amountText.text = ((int)count).ToString();

            float addCount = Mathf.Lerp(add, 0, time);
            m_addAmountText.text = "+" + ((int)addCount).ToString();

            // Adding half the frame time makes the count take about two seconds; start 10 and end
            // 20 shows 15 after one second.
            time += Time.deltaTime * 0.5f;
            yield return new WaitForEndOfFrame();
        }

        m_amountText.text = ((int)end).ToString();
        m_addAmountText.text = "+0";
        yield return new WaitForSeconds(1);
        m_addAmountText.gameObject.SetActive(false);
    }
}
