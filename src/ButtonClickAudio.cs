/*
 * Plays the shared click sound on each click of the Button on the same object, which must have a
 * Button component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickAudio : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(PlayClickAudio);
    }

    private void PlayClickAudio()
    {
        AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.buttonClick);
    }
}
