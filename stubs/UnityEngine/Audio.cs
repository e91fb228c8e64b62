// Stand-in for Unity's audio API (AudioSource, AudioClip), written for this project so the game's
// scripts run without Unity; not Unity's code. Nothing is heard: a source only keeps its settings and
// whether it plays. Sound, as in Unity, is not slowed by Time.timeScale, so play time is measured in
// Time.unscaledTime.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_clipEnd;     // when the clip started by Play ends (unless looping)
        [NonSerialized] float m_oneShotEnd;  // when the last one-shot ends

        // True while the clip is playing (a looping one until Stop) or a one-shot is still sounding.
        public bool isPlaying =>
            (m_playing && (loop || Time.unscaledTime < m_clipEnd)) || Time.unscaledTime < m_oneShotEnd;

        public void Play()
        {
            m_playing = clip != null;
            m_clipEnd = EndOf(clip);
        }

        public void Stop()
        {
            m_playing = false;
            m_oneShotEnd = 0f;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) m_oneShotEnd = Math.Max(m_oneShotEnd, EndOf(clip));
        }

        // A clip lasts its length divided by the pitch; pitch 0 holds it forever.
        float EndOf(AudioClip c)
        {
            if (c == null) return 0f;
            float p = Math.Abs(pitch);
            return p > 0f ? Time.unscaledTime + c.length / p : float.PositiveInfinity;
        }
    }
}
