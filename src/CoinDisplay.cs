/*
 * Animates the coin counter whenever the coin amount changes. Each change stops any running
 * animation, reads the saved amount as the new target and counts from the previous target to it. A
 * positive change first shows a "+amount" label for two seconds, which then counts down alongside
 * the total.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CoinDisplay : MonoBehaviour
{
    public GameObject m_visuals;
    public Text m_amountText;
    public Text m_addAmountText;

    private float oldCount;
    private Coroutine m_countRoutine;

    private void Start()
    {
        m_amountText.text = SaveData.GetCoinAmount().ToString();
        // oldCount tracks the last target, not the number on screen, so an interrupted animation
        // restarts from the previous target.
        oldCount = SaveData.GetCoinAmount();
        m_addAmountText.gameObject.SetActive(false);
    }

    public void Hide()
    {
        m_visuals.SetActive(false);
    }

    public void Show()
    {
        m_visuals.SetActive(true);
    }

    #region Manage Updates

    private void OnEnable()
    {
        ResourceManager.OnCoinAmountChanged += AddToAmount;
    }

    private void OnDisable()
    {
        ResourceManager.OnCoinAmountChanged -= AddToAmount;
    }

    private void AddToAmount(int add)
    {
        if (m_countRoutine != null)
        {
            StopCoroutine(m_countRoutine);
        }

        if (add <= 0)
        {
            m_addAmountText.gameObject.SetActive(false);
        }

        float newCount = SaveData.GetCoinAmount();
        m_countRoutine = StartCoroutine(CountSequence(oldCount, newCount, add));
        oldCount = newCount;
    }

    private IEnumerator CountSequence(float start, float end, int add)
    {
        if (add > 0)
        {
            m_addAmountText.gameObject.SetActive(true);
            m_addAmountText.text = "+" + add.ToString();
            yield return new WaitForSeconds(2f);
        }

        float time = 0f;
        while (time < 1f)
        {
            // The count takes half a second, because time grows at twice the frame time. For
            // example, going from 100 to 150 with add 50, the midpoint shows 125 and "+25".
            var coinCount = Mathf.Lerp(start, end, time);
            m_amountText.text = ((int)coinCount).ToString();

            var addCount = Mathf.Lerp(add, 0f, time);
            m_addAmountText.text = "+" + ((int)addCount).ToString();


            time += Time.deltaTime * 2f;
            yield return new WaitForEndOfFrame();
        }

        // Sets the exact end value, since the loop can stop before time reaches 1.
        m_amountText.text = ((int)end).ToString();
        m_addAmountText.text = "+0";
        yield return new WaitForSeconds(1f);

        m_addAmountText.gameObject.SetActive(false);
    }
    #endregion
}
