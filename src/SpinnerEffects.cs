/*
 * Plays the spinner's win effects. Flash shows a mesh whose color follows a gradient for
 * m_flashFadeTime seconds and then hides it. AnimateCoins plays a coin particle burst.
 */
using UnityEngine;
using System.Collections;

public class SpinnerEffects : MonoBehaviour
{
    // Flash
    [Header("Flash")]
    public MeshRenderer m_flashMeshRenderer;
    public Gradient m_flashGradient;
    public float m_flashFadeTime;
    private Coroutine m_flashRoutine;

    // Particles
    [Header("Particles")]
    public ParticleSystem m_coinParticle;

    public void SetFlashEnabled(bool enabled)
    {
        m_flashMeshRenderer.gameObject.SetActive(enabled);
    }

    public void Flash()
    {
        // Restarting cancels the running flash so two fades never write the color at once.
        if(m_flashRoutine != null)
        {
            StopCoroutine(m_flashRoutine);
        }

        m_flashRoutine = StartCoroutine(FlashSequence());
    }

    IEnumerator FlashSequence()
    {
        SetFlashEnabled(true);
        
        float timer = 0f;
        // The timer reaches 1 after m_flashFadeTime seconds; below zero it runs backwards and the
        // flash never ends.
        while(timer <= 1.0f)
        {
            // Reading .material gives this renderer its own material instance, so the shared asset
            // keeps its color.
            m_flashMeshRenderer.material.color = m_flashGradient.Evaluate(timer);

            timer += Time.deltaTime / m_flashFadeTime;
            yield return null;
        }

        SetFlashEnabled(false);
    }

    public void AnimateCoins()
    {
        m_coinParticle.Play();
    }
}
