/*
 * Page shown on reaching a new rank: Initialize opens it, fills in the rank title, its one-based
 * number, the hourly coin income and the next planet, then plays a sound. Closing calls
 * SaveData.SaveNewRank(false) before the hide animation starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankUpPage : UIPage
{
    public Text m_rankText;
    public Text m_description;
    public Text m_rankName;
    public Text m_coinsText;
    public AudioClip m_rankUpAudio;

    public void Initialize()
    {
        Open();
        // Set values
        Rank currentRank = Ranks.GetCurrentRank();
        m_rankName.text = currentRank.Title;
        m_rankText.text = (currentRank.Index + 1).ToString();
        // Coins per second times 3600 gives coins per hour, rounded down; 0.5 per second shows
        // 1800.
        m_coinsText.text = Mathf.FloorToInt(currentRank.CoinsPerSecond * 60f * 60f).ToString();
        Planet nextPlanet = Planets.GetNextPlanet(GameManager.CurrentPlanet.Origin);
        m_description.text = "那些人在 " + nextPlanet.Origin + " 现在制造";

        // Play audio
        AudioManager.Instance.PlaySFX(m_rankUpAudio);
    }

    public override void Close()
    {
        SaveData.SaveNewRank(false);

        base.Close();
    }
}
