/*
 * One row of the rank list: writes the same upper-cased title and the rank number into every bound
 * text, and switches between an active and an inactive look.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankUIItem : MonoBehaviour 
{
    public Text[] m_titles;
    public Text[] m_ranks;
    public Text m_requirement;
    public GameObject m_contentActive;
    public GameObject m_contentNotActive;

    public void SetValues(string title, int rank, int requirement)
    {
        for (int i = 0; i < m_titles.Length; i++)
        {
            m_titles[i].text = title.ToUpper();
        }

        for (int i = 0; i < m_ranks.Length; i++)
        {
            m_ranks[i].text = rank.ToString();
        }

        m_requirement.text = requirement.ToString();
    }

    public void SetActive(bool active)
    {
        // Exactly one of the two content objects ends up on.
        if (active)
        {
            m_contentActive.SetActive(true);
            m_contentNotActive.SetActive(false);
        }
        else
        {
            m_contentActive.SetActive(false);
            m_contentNotActive.SetActive(true);
        }
    }
}
