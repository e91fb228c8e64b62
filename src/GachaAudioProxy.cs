/*
 * Exposes three parameterless methods that each play one gacha sound effect through the shared
 * AudioManager with a fixed second argument.
 */
using UnityEngine;

public class GachaAudioProxy : MonoBehaviour 
{
    public void PlayAudio()
    {
        AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.gachaScrollTick, 0.6f);
    }

    public void PlayEnd()
    {
        AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.stopGacha, 0.6f);
    }

    public void PlayReward()
    {
        AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.gachaWin, 0.65f);
    }
}
