/*
 * Fades all assigned sprites, images and texts from a start color to an end color over m_fadeTime
 * seconds, and can fade back and repeat. The coroutine only changes m_color. Update copies m_color
 * to every target each frame while m_active is set, so targets keep their own colors until a
 * sequence starts and hold the last copied color after it ends.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

[DisallowMultipleComponent]
public class ColorFadeEffect : MonoBehaviour
{
    [Header("Objects to fade:")]
    public SpriteRenderer[] m_sprites;
    public Image[] m_images;
    public Text[] m_texts;

    Color m_color;

    [Header("Colors:")]
    public Color m_startColor = Color.red;
    public Color m_endColor = Color.yellow;

    [Header("Properties:")]
    public float m_fadeTime = 1;
    public bool m_initStartColor = true;
    [Space(20)]
    public bool m_pingPong;
    public bool m_startOnEnable;

    bool m_active;

    void OnEnable()
    {
        // With m_initStartColor off, m_color keeps its previous value across a disable and
        // re-enable.
        if (m_initStartColor)
            m_color = m_startColor;

        if (m_startOnEnable)
            StartSequence();
    }

    public void StartSequence()
    {
        // Stopping first keeps two sequences from writing m_color at once on restart.
        StopAllCoroutines();
        StartCoroutine(ColorChangeSequence());
    }

    void Update()
    {
        if (!m_active)
            return;

        for (int i = 0; i < m_sprites.Length; i++)
        {
            m_sprites[i].color = m_color;
        }

        for (int i = 0; i < m_images.Length; i++)
        {
            m_images[i].color = m_color;
        }

        for (int i = 0; i < m_texts.Length; i++)
        {
            m_texts[i].color = m_color;
        }
    }

    IEnumerator ColorChangeSequence()
    {
        m_active = true;
        float time = 0;

        while (time < 1)
        {
            m_color = Color.Lerp(m_startColor, m_endColor, time);
            time += Time.deltaTime / m_fadeTime;
            yield return null;
        }

        m_color = m_endColor;


        if (!m_pingPong)
        {
            m_active = false;
            yield break;
        }


        time = 0;
        while (time < 1)
        {
            m_color = Color.Lerp(m_endColor, m_startColor, time);
            time += Time.deltaTime / m_fadeTime;
            yield return null;
        }


        // Restarting repeats the forward and back fade for as long as the component runs.
        StartSequence();
    }
}
