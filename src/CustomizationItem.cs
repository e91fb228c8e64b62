/*
 * Holds inspector-set data for one customization item. AudioManager plays its CustomLaunchAudio
 * when thrust starts, but only if a clip is assigned.
 */
using UnityEngine;

public class CustomizationItem : MonoBehaviour
{
    public string Name;

    public GameObject TopModel;
    public Color[] EngineColors;
    public Color AttachColor;
    public Material Material;
    public Sprite Sprite;
    public float IconScaleFactor = 1f;
    public AudioClip CustomLaunchAudio;

    public string NewHighscoreText;
    public string ExplodeText;

}
