/*
 * Flashes a full-screen UI image from its starting color to transparent over m_flashTime seconds,
 * then hides it; the one shared instance is reached through the singleton base.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ExplosionFlash : SingletonBehaviour<ExplosionFlash>
{
    public float m_flashTime;
    private Image m_image;
    private Color startColor;

    private Coroutine m_routine;

    private void Start()
    {
        m_image = GetComponent<Image>();
        startColor = m_image.color;
    }

    public void Flash()
    {
        // Stopping the running fade first keeps two coroutines from writing the color at once, so
        // each flash restarts from full color.
        if (m_routine != null)
            StopCoroutine(m_routine);

        m_routine = StartCoroutine(FlashRoutine());
    }

    private IEnumerator FlashRoutine()
    {
        m_image.enabled = true;
        float time = 0;
        while (time <= 1)
        {
            m_image.color = Color.Lerp(startColor, Color.clear, time);
            // Dividing by m_flashTime turns elapsed time into 0..1 progress; with m_flashTime 0.5
            // at 60 fps each frame adds about 0.033.
            time += Time.deltaTime / m_flashTime;
            yield return null;
        }
        m_image.enabled = false;
    }
}
