/*
 * Plays the spinner's clips through AudioManager: the tick whenever Spinner asks during a spin,
 * and one of two win clips chosen by the big-win flag.
 */
using UnityEngine;

public class SpinnerAudio : MonoBehaviour
{
    public AudioClip m_spinningTick;
    public AudioClip m_normalWin;
    public AudioClip m_bigWin;

    public void PlayTick()
    {
        AudioManager.Instance.PlaySFX(m_spinningTick, 0.6f);
    }

    public void PlayWinAudio(bool bigWin)
    {
        if(bigWin)
        {
            AudioManager.Instance.PlaySFX(m_bigWin, 0.7f);
        }
        else
        {
            AudioManager.Instance.PlaySFX(m_normalWin, 0.7f);
        }
    }
}
