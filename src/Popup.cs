/*
 * Shows and hides a popup's content with an optional Animation, and tells PopupManager while a
 * transition runs. Open and Close each set the manager's acting flag, play the chosen clip or the
 * default "PopupAppear"/"PopupDisappear", and start a coroutine that polls each frame until the
 * animation stops before clearing the flag. Close also deactivates the content at that point. Only
 * one such coroutine runs at a time, because starting either one cancels the other.
 */
using System.Collections;
using UnityEngine;

public class Popup : MonoBehaviour
{
    public GameObject m_content;
    public Animation m_animator;
    public bool m_hideOnStart;
    [Header ("If not set, default: \"PopupAppear\" / \"PopupDisappear\"")]
    public AnimationClip m_appearAnimation, m_disappearAnimation;
    private Coroutine m_onGoingRoutine;

    private void Start()
    {
        if (m_hideOnStart)
        {
            m_content.SetActive(false);
        }
    }

    public virtual void Open()
    {
        m_content.SetActive(true);

        PopupManager.Instance.SetPopupActing(true);

        if (m_animator)
        {
            if (m_appearAnimation)
            {
                m_animator.Play(m_appearAnimation.name);
            }
            else
            {
                m_animator.Play("PopupAppear");
            }
        }

        // Cancelling first keeps an interrupted close sequence from later deactivating content
        // that was just reopened.
        StopOnGoingRoutine();
        m_onGoingRoutine = StartCoroutine(OpenSequence());
    }

    /// <summary>
    /// Without an animator the flag is cleared within the same Open call, since StartCoroutine runs
    /// the body up to its first yield right away.
    /// </summary>
    private IEnumerator OpenSequence()
    {
        // wait for open animation to end
        if (m_animator)
        {
            while (m_animator.isPlaying)
            {
                yield return null;
            }
        }

        PopupManager.Instance.SetPopupActing(false);
    }

    public virtual void Close()
    {
        PopupManager.Instance.SetPopupActing(true);

        if (m_animator)
        {
            if (m_disappearAnimation)
            {
                m_animator.Play(m_disappearAnimation.name);
            }
            else
            {
                m_animator.Play("PopupDisappear");
            }
        }

        StopOnGoingRoutine();
        m_onGoingRoutine = StartCoroutine(CloseSequence());
    }

    private IEnumerator CloseSequence()
    {
        // wait for close animation to end
        if (m_animator)
        {
            while (m_animator.isPlaying)
            {
                yield return null;
            }
        }

        PopupManager.Instance.SetPopupActing(false);
        m_content.SetActive(false);
    }

    private void StopOnGoingRoutine()
    {
        if (m_onGoingRoutine != null)
        {
            StopCoroutine(m_onGoingRoutine);
        }
    }
}
