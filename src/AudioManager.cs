/*
 * Plays the game's sounds through four assigned AudioSources, plus a new GameObject for each
 * looping clip, and applies the saved mute setting. Start reads SaveData's audio flag, applies it
 * to the scene's AudioSources and writes it back. Looping sources created later read the flag
 * themselves. Thrust fade, capsule fall fade-in and the speeding beep run as coroutines on this
 * behaviour. The beep coroutine's handle is kept so StopBeepLoop can end it.
 */
using UnityEngine;

public class AudioManager : SingletonBehaviour<AudioManager>
{
    public AudioSource m_thrustSource;
    public AudioSource m_sfxSource;
    public AudioSource m_capsuleFallSource;
    public AudioSource m_perfectSource;
    [SerializeField]
    public AudioClipList Clips;

    private Coroutine m_beepLoop;

    private void Start()
    {
        SetAudioState(SaveData.AudioEnabled(), true);
    }

    public void PlayMarsMusic()
    {
        // With no Mars clips, Random.Range(0, 0) would return 0 and indexing the empty array would
        // throw, so it returns early.
        if (Clips.reachMars.Length == 0)
        {
            return;
        }
        int clipIndex = Random.Range(0, Clips.reachMars.Length);
        // Passing loop as true sends the clip to its own new source instead of m_sfxSource.
        PlaySFX(Clips.reachMars[clipIndex], 1f, 1f, true);
    }

    public static void SetAudioState(bool enabled, bool save = true)
    {
        // FindObjectsOfType skips inactive objects, so only active sources that exist now change;
        // PlaySFX's looping sources read SaveData on creation instead.
        var audioSources = FindObjectsOfType<AudioSource>();
        if (enabled)
        {
            for (int i = 0; i < audioSources.Length; i++)
            {
                audioSources[i].mute = false;
            }
        }
        else
        {
            for (int i = 0; i < audioSources.Length; i++)
            {
                audioSources[i].mute = true;
            }
        }
        if (save)
        {
            SaveData.SetAudio(enabled);
        }
    }

    public void PlaySFX(AudioClip clip, float volume = 1f, float pitch = 1f, bool loop = false)
    {
        // The shared source keeps this pitch for later calls until another call sets it.
        m_sfxSource.pitch = pitch;
        if (!loop)
        {
            m_sfxSource.PlayOneShot(clip, volume);
        }
        else
        {
            // PlayOneShot cannot loop, so each looping clip gets its own source. It is not stored,
            // so it takes the saved sound setting itself.
            var go = new GameObject("aSource");
            var specificSource = go.AddComponent<AudioSource>();
            specificSource.clip = clip;
            specificSource.volume = volume;
            specificSource.pitch = pitch;
            specificSource.loop = true;
            specificSource.mute = !SaveData.AudioEnabled();
            specificSource.Play();
        }
    }

    public void PlayPerfect(float pitch)
    {
        m_perfectSource.pitch = pitch;
        m_perfectSource.PlayOneShot(Clips.perfectHit, 0.5f);
    }

    public void StartThrust()
    {
        m_thrustSource.Play();
        PlayCustomizationLaunchClip();
    }

    public void StopThrust()
    {
        m_thrustSource.Stop();
    }

    public void FadeOutThrust()
    {
        StartCoroutine(FadeOutThrustRoutine());
    }

    public void PlayCustomizationLaunchClip()
    {
        // The launch clip is optional, so items without one add no extra sound to StartThrust.
        AudioClip clip = Rocket.Instance.CurrentItem.CustomLaunchAudio;
        if (clip)
        {
            PlaySFX(clip, 0.85f, 1f, false);
        }
    }

    public void StartBeepLoop()
    {
        // A second call overwrites the stored handle, so StopBeepLoop only stops the latest beep
        // coroutine.
        m_beepLoop = StartCoroutine(BeepLoop());
    }

    public void StopBeepLoop()
    {
        if (m_beepLoop != null)
        {
            StopCoroutine(m_beepLoop);
        }
    }

    System.Collections.IEnumerator BeepLoop()
    {
        // After each beep the delay drops by 0.05 s and pitch rises by 0.1. Delay hits its 0.17 s
        // floor after 17 beeps (1 − 17 × 0.05 = 0.15, clamped), and pitch reaches 3 after 20.
        float delay = 1f;
        float pitch = 1f;
        while (true)
        {
            PlaySFX(Clips.endWaitTime, 0.7f, pitch, false);
            yield return new WaitForSeconds(delay);
            delay -= 0.05f;
            delay = Mathf.Clamp(delay, 0.17f, 1f);

            pitch += 0.1f;
            pitch = Mathf.Clamp(pitch, 1f, 3f);
        }
    }

    public void StartCapsuleFallLoop()
    {
        StartCoroutine(CapsuleFallLoop());
    }

    public void StopCapsuleFallLoop()
    {
        m_capsuleFallSource.Stop();
    }

    System.Collections.IEnumerator CapsuleFallLoop()
    {
        // Starting at volume 0 before Play lets the loop fade in to 0.15 over fadeTime seconds.
        m_capsuleFallSource.volume = 0f;
        m_capsuleFallSource.Play();
        float fadeTime = 3f;
        float timer = 0f;

        while (timer < 1)
        {
            m_capsuleFallSource.volume = Mathf.Lerp(0f, 0.15f, timer);
            // Dividing by fadeTime makes timer reach 1 after about 3 seconds; at 60 fps each frame
            // adds about 0.0056.
            timer += Time.deltaTime / fadeTime;
            yield return null;
        }
    }

    System.Collections.IEnumerator FadeOutThrustRoutine()
    {
        float fadeTime = 2f;
        float timer = 0f;
        // The fade starts from the current volume, whatever it is, and lerps to 0 over 2 seconds.
        float startValue = m_thrustSource.volume;
        while (timer < 1f)
        {
            m_thrustSource.volume = Mathf.Lerp(startValue, 0f, timer);
            timer += Time.deltaTime / fadeTime;
            yield return null;
        }
        // The last lerp in the loop used a timer below 1, so the volume is set to exactly 0 here.
        m_thrustSource.volume = 0f;
    }
}
