// Stand-in for Unity's ParticleSystem, written for this project so the game's scripts run without
// Unity; not Unity's code. No particles are simulated: a system only knows whether it plays, and a
// system that does not loop stops by itself once `duration` seconds of game time (Time.time) passed.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        float m_startSize = 1f;
        Burst[] m_bursts = new Burst[0];
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_playedAt;

        public bool isPlaying => m_playing && (loop || Time.time - m_playedAt < duration);

        // A system that is already playing goes on; a stopped one starts again from the beginning.
        public void Play()
        {
            if (isPlaying) return;
            m_playing = true;
            m_playedAt = Time.time;
        }

        public void Stop() => m_playing = false;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        // Like Unity's modules, these are small handles that write through to their system.
        public struct MainModule
        {
            readonly ParticleSystem m_system;
            internal MainModule(ParticleSystem system) { m_system = system; }

            public float startSize
            {
                get => m_system.m_startSize;
                set => m_system.m_startSize = value;
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_system;
            internal EmissionModule(ParticleSystem system) { m_system = system; }

            public void SetBursts(Burst[] bursts) => m_system.m_bursts = (Burst[])bursts.Clone();
        }

        public struct Burst
        {
            public short minCount;
            public short maxCount;
        }
    }
}
