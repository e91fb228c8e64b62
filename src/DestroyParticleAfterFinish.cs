/*
 * Plays the ParticleSystem on this GameObject at Start and checks every frame, destroying the
 * GameObject once the system stops playing.
 */
using System.Collections;
using UnityEngine;

public class DestroyParticleAfterFinish : MonoBehaviour
{
    ParticleSystem m_ps;

    void Start()
    {
        m_ps = GetComponent<ParticleSystem>();
        m_ps.Play();
        StartCoroutine(WaitAndKill());
    }

    IEnumerator WaitAndKill()
    {
        while (m_ps.isPlaying)
        {
            yield return null;
        }

        Destroy(gameObject);
    }
}
