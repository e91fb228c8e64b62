using UnityEngine;

public class RankPage : UIPage
{
    public GameObject m_rankItemUIPrefab;
    public Transform m_listContent;

    /// <summary>
    /// Lists every rank for the planet reached from the current origin and highlights the current
    /// one.
    /// </summary>
    private void Start()
    {
        // Spawn ranks
        int m_rankIndex = 0;
        // Stays empty for origins other than Earth and Mars, which have no ranks to list.
        Rank[] m_library = new Rank[0];
        if (GameManager.CurrentPlanet.Origin == Planet.Type.Earth)
        {
            m_rankIndex = Ranks.GetCurrentRank().Index;
            m_library = Ranks.LibraryMars;
        }
        else if (GameManager.CurrentPlanet.Origin == Planet.Type.Mars)
        {
            m_rankIndex = Ranks.GetCurrentRank().Index;
            m_library = Ranks.LibraryEuropa;
        }

        for (int i = 0; i < m_library.Length; i++)
        {
            GameObject m_rankItemUI = Instantiate(m_rankItemUIPrefab, m_listContent);
            RectTransform m_rect = m_rankItemUI.GetComponent<RectTransform>();
            // Instantiate already parented the item; this reparent and the scale reset keep the
            // layout at unit scale.
            m_rect.SetParent(m_listContent);
            m_rect.localScale = Vector3.one;

            // Set values
            RankUIItem m_item = m_rankItemUI.GetComponent<RankUIItem>();
            // Ranks are shown 1-based, so index 0 is displayed as rank 1.
            m_item.SetValues(m_library[i].Title, i + 1, m_library[i].Requirement);

            // Check if current rank
            bool m_currentRank = i == m_rankIndex;
            m_item.SetActive(m_currentRank);
        }
    }
}
