/*
 * Hands out coins earned while away: in the menu or game-over state it opens the page when there
 * are any, otherwise it credits them at once. HasCollected guards against paying twice, since
 * Collect, the immediate credit and a pause before collecting each set it, and OnSuspend pays only
 * while it is unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomePage : UIPage 
{
    public Text m_coinAmount;
    private int m_coins;
    public bool HasCollected { get; private set; }

    private void OnEnable()
    {
        TimeManager.OnApplicationPaused += OnSuspend;
    }

    private void OnDisable()
    {
        TimeManager.OnApplicationPaused -= OnSuspend;
    }

    private void OnSuspend()
    {
        // Pausing the app while the page is unanswered credits the coins, and the flag then stops
        // Collect from being the only way they arrive.
        if (!HasCollected)
        {
            ResourceManager.AddCoins(m_coins);
            SetCollected(true);
        }
    }

    public void Initialize(int coins)
    {
        m_coins = coins;
        m_coinAmount.text = m_coins.ToString();
        SetCollected(false);
        if (GameManager.State == GameState.Menu || GameManager.State == GameState.GameOver)
        {
            // With 0 coins the page stays closed, but HasCollected remains false, so a later pause
            // adds 0.
            if (m_coins > 0)
                Open();
        }
        else
        {
            SetCollected(true);
            ResourceManager.AddCoins(m_coins);
        }
    }

    public void SetCollected(bool collected)
    {
        HasCollected = collected;
    }

    // Button action
    public void Collect()
    {
        SetCollected(true);
        ResourceManager.AddCoins(m_coins);
        Close();
    }
}
