/*
 * Controls a group of child particle systems as one explosion: Initialize stops all of them, and
 * Explode moves the group to a point and plays all of them.
 */
using UnityEngine;

public class ExplosionEffect : MonoBehaviour {
    ParticleSystem[] m_particles;

    private void Awake() {
        m_particles = GetComponentsInChildren<ParticleSystem>();
    }

    public void Initialize() {
        for (int i = 0; i < m_particles.Length; ++i) {
            m_particles[i].Stop();
        }
    }

    public void Explode(Vector3 pos) {
        // The effect is moved before Play so the particles start at the new point.
        transform.position = pos;
        for (int i = 0; i < m_particles.Length; ++i) {
            m_particles[i].Play();
        }
    }
}
