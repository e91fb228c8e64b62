/*
 * Fills a scroll list once in Start with one item per rank of the next planet's rank table,
 * numbered from 1, and marks the player's current rank.
 */
using UnityEngine;

public class RankPage : UIPage
{
    public GameObject m_rankItemUIPrefab;
    public Transform m_listContent;

    private void Start()
    {
        // Spawn ranks
        int rankIndex = 0;
        // Stays empty for origins other than Earth and Mars, which have no ranks to list.
        Rank[] library = new Rank[0];
        if (GameManager.CurrentPlanet.Origin == Planet.Type.Earth)
        {
            rankIndex = Ranks.GetCurrentRank().Index;
            library = Ranks.LibraryMars;
        }
        else if (GameManager.CurrentPlanet.Origin == Planet.Type.Mars)
        {
            rankIndex = Ranks.GetCurrentRank().Index;
            library = Ranks.LibraryEuropa;
        }

        for (int i = 0; i < library.Length; i++)
        {
            GameObject rankItemUI = Instantiate(m_rankItemUIPrefab, m_listContent);
            RectTransform rect = rankItemUI.GetComponent<RectTransform>();
            rect.SetParent(m_listContent);
            // Scale is set back to one so each item shows at its prefab size under the list.
            rect.localScale = Vector3.one;

            // Set values
            RankUIItem item = rankItemUI.GetComponent<RankUIItem>();
            item.SetValues(library[i].Title, i + 1, library[i].Requirement);

            // Check if current rank
            bool currentRank = i == rankIndex;
            // Rank indices are zero-based while the label is i + 1; with index 2 the third item,
            // labeled 3, is the active one.
            item.SetActive(currentRank);
        }
    }
}
