using UnityEngine;

/// <summary>
/// Pauses only during flight or countdown by freezing timeScale and input; it also pauses when the
/// app is paused.
/// </summary>
public class PauseDialog : MonoBehaviour 
{
    public GameObject m_content;
    public GameObject m_pauseButton;

    private bool m_inputWasEnabled;

    void OnEnable()
    {
        TimeManager.OnApplicationPaused += Pause;
    }

    void OnDisable()
    {
        TimeManager.OnApplicationPaused -= Pause;
    }

    public void Pause()
    {
        if (GameManager.State == GameState.Flying || GameManager.State == GameState.InCountdown)
        {
            // Kept from the first pause only, so a second one does not overwrite it with false.
            if (!m_content.activeSelf)
            {
                m_inputWasEnabled = UserInput.InputEnabled;
            }
            UserInput.SetInput(false);
            m_content.SetActive(true);
            Time.timeScale = 0;
            // Back then toggles: Unpause sets it back to Pause.
            IngameUIManager.Instance.BackButtonAction = Unpause;
        }
    }

    public void Unpause()
    {
        // Input comes back as it was, or on if the ignition started the first stage in the frame
        // of the pause, so taps stay off until that stage starts.
        UserInput.SetInput(m_inputWasEnabled || UserInput.InputEnabled);
        m_content.SetActive(false);
        Time.timeScale = 1;
        IngameUIManager.Instance.BackButtonAction = Pause;
    }

    void Update()
    {
        // Checked every frame so the pause button follows the game state without events.
        var enablePause = GameManager.State == GameState.Flying || GameManager.State == GameState.InCountdown;
        m_pauseButton.SetActive(enablePause);
    }
}
