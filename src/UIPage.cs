using System.Collections;
using UnityEngine;

/// <summary>
/// Base page: Open shows it and points the back button at Close; Close plays the exit animation,
/// then hides.
/// </summary>
public class UIPage : MonoBehaviour
{
    public GameObject m_content;
    public Animation m_animParent;
    public AnimationClip m_animAppear;
    public AnimationClip m_animDisappear;

    private Coroutine m_hideRoutine;

    public virtual void Open()
    {
        // A close still under way would hide the page once the appear animation ends.
        if (m_hideRoutine != null)
        {
            StopCoroutine(m_hideRoutine);
        }
        m_content.SetActive(true);
        m_animParent.Play(m_animAppear.name);

        IngameUIManager.Instance.BackButtonAction = Close;
    }

    public virtual void Close()
    {
        // A second close stops the first hide, so Open has only one routine to stop.
        if (m_hideRoutine != null)
        {
            StopCoroutine(m_hideRoutine);
        }
        m_hideRoutine = StartCoroutine(WaitAndHide());

        // The back button is reset at once, while the content only hides once the animation ends.
        IngameUIManager.Instance.SetDefaultBackButtonAction();
    }

    private IEnumerator WaitAndHide()
    {
        m_animParent.Play(m_animDisappear.name);
        // Hides only once the disappear animation has stopped playing.
        while (m_animParent.isPlaying)
            yield return null;

        m_content.SetActive(false);
    }
}
