/*
 * Scrolls one randomly chosen child text upward without end, with a copy fixed one text height
 * below it so no gap shows when the position wraps. Initialize hides the previous pick, destroys
 * its copy, picks and clones a new child, and restarts the scroll coroutine. Holding the primary
 * mouse button makes it scroll five times faster.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScrollingLoopingText : MonoBehaviour
{
    private RectTransform m_textRect;
    private GameObject m_clone;
    public float m_scrollSpeed;
    private bool m_holding;
    private Coroutine m_scrollRoutine;
    private Text m_childText;

    public void Initialize()
    {
        // Disable last text
        if (m_childText)
            m_childText.gameObject.SetActive(false);

        // Destroy clone
        if (m_clone)
            Destroy(m_clone.gameObject);

        // Pick a random text
        int randomChild = Random.Range(0, transform.childCount);
        m_childText = transform.GetChild(randomChild).GetComponent<Text>();
        m_childText.gameObject.SetActive(true);
        m_textRect = m_childText.GetComponent<RectTransform>();

        m_clone = Instantiate(m_textRect.gameObject);
        RectTransform cloneRect = m_clone.GetComponent<RectTransform>();
        // Under the chosen text the clone moves with it, and as a grandchild it is never among the
        // children Random.Range picks from.
        cloneRect.SetParent(m_textRect);
        cloneRect.position = m_textRect.position;
        // Placing the clone one full height lower makes it continue the text directly below.
        cloneRect.anchoredPosition = new Vector2(0, -m_textRect.rect.height);
        cloneRect.anchorMin = new Vector2(0.5f, 0.5f);
        cloneRect.localScale = Vector3.one;


        if (m_scrollRoutine != null)
            StopCoroutine(m_scrollRoutine);

        m_scrollRoutine = StartCoroutine(Scroll());
    }

    private void Update()
    {
        m_holding = Input.GetMouseButton(0);
    }

    private IEnumerator Scroll()
    {
        float height = m_textRect.rect.height;
        Vector3 startPos = m_textRect.anchoredPosition;

        float scrollPos = 0;
        while (true)
        {
            // Set position
            m_textRect.anchoredPosition = new Vector3(startPos.x, scrollPos % height, 0);

            // Scroll
            if (m_holding)
                scrollPos += m_scrollSpeed * Time.deltaTime * 5;
            else
                scrollPos += m_scrollSpeed * Time.deltaTime;

            yield return null;
        }
    }
}
