/*
 * Builds one button per rocket customization item on start and refreshes their states on request.
 * Open and Close track IsOpen, which swipe handling reads, and Open routes the back key to closing
 * the page. Only the first open also eases the scroll view to the top.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CustomizationPage : UIPage
{
    public ScrollRect m_scrollRect;
    public Transform m_buttonParent;
    public GameObject m_buttonPrefab;

    public bool IsOpen { get; private set; }

    private bool m_hasBeenOpenedBefore;
    private List<CustomizationButton> m_customizationButtons;

    void Start()
    {
        m_customizationButtons = new List<CustomizationButton>();
        for (int i = 0; i < RocketCustomization.Instance.Items.Length; i++)
        {
            GameObject spawn = Instantiate(m_buttonPrefab, Vector3.zero, Quaternion.identity);
            spawn.transform.SetParent(m_buttonParent);
            // Scale and position are reset because SetParent keeps the world transform by default,
            // and that transform would otherwise carry into the layout parent.
            spawn.transform.localScale = Vector3.one;
            spawn.transform.localPosition = Vector3.zero;
            CustomizationButton b = spawn.GetComponent<CustomizationButton>();
            b.Initialize(RocketCustomization.Instance.Items[i]);
            m_customizationButtons.Add(b);
        }
    }

    public void UpdateButtonStates()
    {
        for (int i = 0; i < m_customizationButtons.Count; i++)
        {
            m_customizationButtons[i].CheckState();
        }
    }

    public override void Open ()
    {
        base.Open();
        IsOpen = true;

        if (!m_hasBeenOpenedBefore)
        {
            StartCoroutine(ScrollUp());
        }

        IngameUIManager.Instance.BackButtonAction = IngameUIManager.Instance.CloseCustomizationPage;
    }

    public override void Close ()
    {
        base.Close();
        IsOpen = false;
    }

    IEnumerator ScrollUp()
    {
        // The flag is set at the coroutine's start, before any yield, so a quick second Open does
        // not start another scroll.
        m_hasBeenOpenedBefore = true;

        float scrollTime = 0.5f;

        float timer = 0.0f;
        // The 0 (bottom) is replaced before the first frame by the lerp, which starts from 0.25,
        // so the view starts at a quarter and eases to the top.
        m_scrollRect.verticalNormalizedPosition = 0.0f;
        float to = 1.0f;

        while (timer < 1.0F)
        {
            m_scrollRect.verticalNormalizedPosition = Mathf.Lerp(0.25f, to, timer);
            // With scrollTime 0.5 the timer gains 2 per second, so the ease takes about half a
            // second. The value is snapped to 1 afterwards because the last lerp stays below it.
            timer += Time.deltaTime / scrollTime;
            yield return null;
        }
        m_scrollRect.verticalNormalizedPosition = to;
    }
}
