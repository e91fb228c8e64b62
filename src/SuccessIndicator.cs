/*
 * Grades an accuracy value, smaller being better, and shows a matching text with sound and camera
 * shake, then hides it after a short animation. ShowCorrectIndicator clears every text, tests
 * scale against three perfect thresholds (doubled for ten or more engines), then good below 0.3,
 * else poor, and keeps a streak of perfects whose sound pitch rises. Show plays the appear clip
 * and restarts the hide routine.
 */
using System.Collections;
using UnityEngine;

public class SuccessIndicator : SingletonBehaviour<SuccessIndicator>
{
    public Animation m_animator;
    public AnimationClip m_appearAnim;
    public AnimationClip m_disappearAnim;
    public GameObject m_content;
    public GameObject m_textPoor;
    public GameObject m_textGood;
    public GameObject m_textPerfect1;
    public GameObject m_textPerfect2;
    public GameObject m_textPerfect3;
    private Coroutine m_hideRoutine;

    private int m_perfectsInRow;
    private float m_perfectPitch = 1;

    private void Start()
    {
        m_content.SetActive(false);
    }

    public void ShowCorrectIndicator(float scale)
    {
        HideAll();
        float thresholdMultiplier = 1;
        int engineCount = Rocket.Instance.Engines.Count;
        // Ten or more engines doubles every perfect threshold, making perfect ratings easier to
        // reach.
        if (engineCount >= 10)
            thresholdMultiplier = 2f;

        // The bands are tested loosest first, so each is reachable only while PerfectScale3 is
        // below PerfectScale2 and that is below PerfectScale1.
        if (scale < Constants.PerfectScale1 * thresholdMultiplier)
        {
            // Pitch
            if (m_perfectsInRow >= 1)
                m_perfectPitch += 0.08333f;

            AudioManager.Instance.PlayPerfect(m_perfectPitch);

            // Add to counter
            m_perfectsInRow++;


            if (scale < Constants.PerfectScale3 * thresholdMultiplier)
            {
                // Highest accuracy
                m_textPerfect3.SetActive(true);
                AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.perfect03, 0.75f, 1f);
                CameraFollow.Instance.Shake(0.5f, 0.95f, 2);
            }
            else if (scale < Constants.PerfectScale2 * thresholdMultiplier)
            {
                // Medium accuracy
                m_textPerfect2.SetActive(true);
                AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.perfect02, 0.75f, 1f);
                CameraFollow.Instance.Shake(0.1f, 0.9f, 2);
            }
            else
            {
                // Lower accuracy
                m_textPerfect1.SetActive(true);
                AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.perfect01, 0.75f, 1f);
                CameraFollow.Instance.Shake(0.03f, 0.9f, 2);
            }
        }
        else if (scale < 0.3f)
        {
            // Lowest accuracy

            // Reset counter
            m_perfectsInRow = 0;
            m_perfectPitch = 1;

            m_textGood.SetActive(true);
        }
        else
        {
            // Miss

            // Reset counter
            m_perfectsInRow = 0;
            m_perfectPitch = 1;

            m_textPoor.SetActive(true);
        }

        Show();
    }

    private void Show()
    {
        m_content.SetActive(true);
        m_animator.Play(m_appearAnim.name);

        if (m_hideRoutine != null)
            StopCoroutine(m_hideRoutine);

        // Each new rating restarts the hide timer, so ratings in quick succession keep the
        // indicator up.
        m_hideRoutine = StartCoroutine(Hide());
    }

    private void HideAll()
    {
        m_textPoor.SetActive(false);
        m_textGood.SetActive(false);

        m_textPerfect1.SetActive(false);
        m_textPerfect2.SetActive(false);
        m_textPerfect3.SetActive(false);
    }

    private IEnumerator Hide()
    {
        // Shown for 0.75 seconds; the disappear clip then gets 0.1 seconds before the content is
        // switched off.
        yield return new WaitForSeconds(0.75f);
        m_animator.Play(m_disappearAnim.name);
        yield return new WaitForSeconds(0.1f);
        m_content.SetActive(false);
    }
}
