using UnityEngine;

/// <summary>
/// Plays named appear and disappear clips on one Animation component.
/// </summary>
public class GenericContainer : MonoBehaviour 
{
    public Animation m_animator;
    public AnimationClip m_appearAnim;
    public AnimationClip m_disappearClip;

    public void Appear()
    {
        m_animator.Play(m_appearAnim.name);
    }

    public void Disappear()
    {
        m_animator.Play(m_disappearClip.name);
    }
}
