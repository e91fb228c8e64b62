// Stand-in for Unity's legacy animation API (Animation, AnimationClip, AnimationState), written for
// this project so the game's scripts run without Unity; not Unity's code. Clips have no curves: a clip
// is a name and a length, and playing it only means "playing until its length has passed" in game
// time (Time.time), at the state's speed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode = WrapMode.Default;

        // No curves to sample; the pose stays as it is.
        public void SampleAnimation(GameObject go, float time) { }
    }

    public class AnimationState
    {
        float m_speed = 1f;
        float m_time;       // state time at m_since
        float m_since;      // game time of the last change of m_time or speed
        internal bool m_playing;

        public AnimationState(AnimationClip clip)
        {
            this.clip = clip;
            name = clip.name;
        }

        public AnimationClip clip { get; }
        public string name { get; }
        public float length => clip.length;
        internal bool looping => clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong || clip.wrapMode == WrapMode.ClampForever;

        // The state's clock, which runs at `speed` while the state plays (speed 0 holds it).
        public float time
        {
            get => m_playing ? m_time + (Time.time - m_since) * Math.Max(m_speed, 0f) : m_time;
            set { m_time = value; m_since = Time.time; }
        }

        public float speed
        {
            get => m_speed;
            set { time = time; m_speed = value; }
        }

        // Playing and, unless looping, not yet at the end of the clip.
        internal bool isRunning => m_playing && (looping || time < length);

        internal void Start() { time = 0f; m_playing = true; }
        internal void Stop() { time = 0f; m_playing = false; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;                                    // the default clip, played by Play()
        public List<AnimationClip> clips = new List<AnimationClip>(); // the clips Play(name) can find
        [NonSerialized] List<AnimationState> m_states;

        public bool isPlaying => States().Exists(s => s.isRunning);

        public AnimationState this[string name] => States().Find(s => s.name == name);

        public bool Play() => clip != null && Play(clip.name);

        // Stops the other clips; a clip that is still running goes on from where it is.
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in States())
                if (s != state) s.Stop();
            if (!state.isRunning) state.Start();
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in States()) s.Stop();
        }

        public IEnumerator GetEnumerator() => States().ToArray().GetEnumerator();

        // One state per clip (the default clip included), made when first needed.
        List<AnimationState> States()
        {
            if (m_states == null) m_states = new List<AnimationState>();
            foreach (AnimationClip c in clips)
                AddState(c);
            AddState(clip);
            return m_states;
        }

        void AddState(AnimationClip c)
        {
            if (c != null && !m_states.Exists(s => s.clip == c)) m_states.Add(new AnimationState(c));
        }
    }
}
