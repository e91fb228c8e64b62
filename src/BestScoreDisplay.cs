/*
 * Shows the saved best score in a text field. The score is read once at start and again each time
 * the panel is shown, and Show refreshes it before activating the panel so it never appears with
 * an old value.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestScoreDisplay : MonoBehaviour
{
    public GameObject m_content;
    public Text m_scoreText;


    private void Start()
    {
        UpdateScoreText();
    }

    public void Hide()
    {
        m_content.SetActive(false);
    }

    public void Show()
    {
        UpdateScoreText();
        m_content.SetActive(true);
    }

    public void UpdateScoreText()
    {
        m_scoreText.text = SaveData.GetBestScore().ToString();
    }
}
