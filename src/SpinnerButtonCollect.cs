/*
 * Collect button for the spinner: SpinnerPage sets the amount shown and stored, and Collect adds
 * it to the coins, plays effects and closes the page.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinnerButtonCollect : MonoBehaviour
{
    public Text m_prize;
    private int m_coinPrize;
    public ParticleSystem m_collectParticle;
    public AudioClip m_collectAudio;

    public void Initialize(int prize)
    {
        m_prize.text = prize.ToString();
        m_coinPrize = prize;
    }

    public void Collect()
    {
        // The stored amount persists until the next Initialize call.
        ResourceManager.AddCoins(m_coinPrize);

        m_collectParticle.Play();
        AudioManager.Instance.PlaySFX(m_collectAudio);

        SpinnerPage.Instance.Close();
    }
}
