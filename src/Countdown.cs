/*
 * Shows a 3-2-1 countdown on screen. Start hides the countdown and shows the tap-to-start prompt.
 * StartCountdown swaps them and steps through the numbers 0.75 s apart with a sound for each, then
 * hides the container after about 2.25 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Countdown : SingletonBehaviour<Countdown>
{
    public GameObject m_countDownContainer;
    public Text m_countdownText;
    public Text m_tapToStart;

    private void Start()
    {
        m_countDownContainer.SetActive(false);
        m_tapToStart.gameObject.SetActive(true);
    }

    public void StartCountdown()
    {
        StartCoroutine(CountdownSequence());
    }

    private IEnumerator CountdownSequence()
    {
        m_tapToStart.gameObject.SetActive(false);
        m_countDownContainer.SetActive(true);

        float delay = 0.75f;
        AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.countDown03);
        m_countdownText.text = "3";
        yield return new WaitForSeconds(delay);

        AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.countDown02);
        m_countdownText.text = "2";
        yield return new WaitForSeconds(delay);

        AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.countDown01);
        m_countdownText.text = "1";
        yield return new WaitForSeconds(delay);

        // The container is hidden after "1" without a further value, and the prompt stays hidden.
        m_countDownContainer.SetActive(false);

    }
}
