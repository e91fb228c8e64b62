/*
 * Singleton page hosting the Spinner. InitializeState is its state machine: for each step it sets
 * buttons, highlights and dimming and writes the spinner's _State. A free spin from SpinnerTimer
 * or a watched rewarded video moves the page to a waiting state. Update then turns a horizontal
 * drag into SpinTop (right) or SpinBottom (left). Spinner calls back with Spinning and then its
 * follow-up state. Close plays the disappear clip and hides the content when the animation ends.
 * Only one close routine is tracked, so Open can cancel it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class SpinnerPage : SingletonBehaviour<SpinnerPage>
{
    public enum SwipeDirection
    {
        Left,
        Right
    }

    public Spinner m_spinner;

    public GameObject m_content;

    [Header("Animations")]
    public Animation m_animator;
    public AnimationClip m_appearClip;
    public AnimationClip m_disappearClip;

    [Header("Buttons")]
    public GameObject m_buttonSpin;
    public GameObject m_buttonBonusSpin;
    public SpinnerButtonCollect m_buttonCollect;
    public GameObject m_buttonClose;

    [Header("Tutorials")]
    public GameObject m_swipeTutorial;
    public Transform m_swipeFinger;

    [Header("Audio")]
    public AudioClip m_appearAudio;
    public AudioClip m_disappearAudio;

    [Header ("Misc")]
    public GameObject m_adResult;

    private SpinnerTimer m_spinTimer;
    private SpinnerOpenButton m_openSpinnerButton;

    private Spinner.SpinType m_currentSpinType;
    /// <summary>
    /// Records whether a free spin was available at Open, so Update restarts at Initial once if one
    /// appears while the page is open.
    /// </summary>
    private bool m_hadFreeSpin;
    private Coroutine m_closeRoutine;

    bool m_down = false;
    bool m_wasDown = false;
    Vector3 m_downPos = new Vector3(0f, 0f, 0f);
    bool m_swiped = false;
    /// <summary>
    /// Pixels the pointer must travel from the press point before a swipe counts; each press yields
    /// at most one swipe.
    /// </summary>
    float m_swipeThreshold = 40;

    void Start()
    {
        // Update ignores input until Open sets this.
        m_spinner._Active = false;
        m_spinTimer = GetComponent<SpinnerTimer>();
        // Start only updates the badge when an open button is found.
        m_openSpinnerButton = FindObjectOfType<SpinnerOpenButton>();

        if(m_openSpinnerButton != null)
        {
            m_openSpinnerButton.SetNotificationEnabled(SpinnerTimer.FreeSpinActive);
        }
    }

    public void Open()
    {
        m_spinner._Active = true;
        m_hadFreeSpin = SpinnerTimer.FreeSpinActive;

        // A close still under way would hide the page once the appear clip ends.
        if (m_closeRoutine != null)
        {
            StopCoroutine(m_closeRoutine);
        }
        m_content.SetActive(true);
        m_animator.Play(m_appearClip.name);

        m_spinner.OnPageOpen();
        InitializeState(Spinner.State.Initial);

        AudioManager.Instance.PlaySFX(m_appearAudio);

        // Back goes to Close while the wheel is open and its close button shows, so a spin or
        // an uncollected prize is not thrown away; Close restores the default.
        IngameUIManager.Instance.BackButtonAction = () => { if (m_buttonClose.activeSelf) Close(); };
    }

    public void InitializeState(Spinner.State state, int collectPrize = 0)
    {
        // Close starts hidden and is re-shown only by Initial and WaitingForPrizeSpin.
        m_buttonClose.SetActive(false);

        // The recursive call from Initial overwrites this with WaitingForPrizeSpin.
        m_spinner._State = state;
        switch(state)
        {
            case Spinner.State.Initial:
                m_buttonBonusSpin.SetActive(false);
                m_buttonCollect.gameObject.SetActive(false);

                m_spinner.SetDim(Spinner.Dim.Bottom_Full);
                m_spinner.SetHighlight(Spinner.Highlight.Prize);
                m_buttonClose.SetActive(true);

                // With a free spin Initial drops straight into WaitingForPrizeSpin;
                // m_currentSpinType is set to Prize after that nested call returns.
                if(SpinnerTimer.FreeSpinActive)
                {
                    InitializeState(Spinner.State.WaitingForPrizeSpin);
                }
                else
                {
                    // Without a free spin the timer shows until the timer or a video unlocks the
                    // prize spin.
                    m_spinTimer.SetEnabled(true);
                    m_swipeTutorial.SetActive(false);
                }

                m_currentSpinType = Spinner.SpinType.Prize;
                break;
            case Spinner.State.WaitingForPrizeSpin:
                m_spinTimer.SetEnabled(false);
                m_buttonBonusSpin.SetActive(false);
                m_buttonCollect.gameObject.SetActive(false);

                // The swipe hint appears after one second unless a spin has begun; the finger's x
                // scale points it right here and left for the multiplier spin.
                StartCoroutine(WaitAndShowSwipe());
                m_swipeFinger.localScale = new Vector3(1, 1, 1);

                m_buttonClose.SetActive(true);
                break;
            case Spinner.State.AfterSpin:
                m_buttonBonusSpin.SetActive(true);
                m_buttonCollect.gameObject.SetActive(true);

                m_spinner.SetHighlight(Spinner.Highlight.Multiplier);
                m_spinner.SetDim(Spinner.Dim.Top_Hole);

                // A zero prize, as CloseAdResult passes, keeps the amount already on the collect
                // button and skips the arrow animation.
                if(collectPrize > 0)
                {
                    m_buttonCollect.Initialize(collectPrize);
                    m_spinner.m_arrow.Play();
                }

                // From here a video unlocks the multiplier ring rather than the prize ring.
                m_currentSpinType = Spinner.SpinType.Multiplier;
                break;
            case Spinner.State.WaitingForMultiplierSpin:
                m_buttonBonusSpin.SetActive(false);
                m_buttonCollect.gameObject.SetActive(false);

                StartCoroutine(WaitAndShowSwipe());
                m_swipeFinger.localScale = new Vector3(-1, 1, 1);

                // With close hidden the back button does nothing either, since Open's back action
                // checks m_buttonClose.
                m_buttonClose.SetActive(false);
                break;
            case Spinner.State.AfterBonusSpin:
                m_buttonBonusSpin.SetActive(false);
                m_buttonCollect.gameObject.SetActive(true);

                m_spinner.SetHighlight(Spinner.Highlight.Full);
                // The arrow stays hidden until OnPageOpen re-enables it.
                m_spinner.m_arrow.gameObject.SetActive(false);

                m_spinner.SetDim(Spinner.Dim.All_Holes);

                if(collectPrize > 0)
                {
                    m_buttonCollect.Initialize(collectPrize);
                }
                break;
            case Spinner.State.Spinning:
                m_swipeTutorial.SetActive(false);

                m_buttonBonusSpin.SetActive(false);
                m_buttonCollect.gameObject.SetActive(false);

                // A spin uses up the free spin: the badge goes off and the timer restarts.
                m_openSpinnerButton.SetNotificationEnabled(false);

                m_spinTimer.ResetTimer();
                break;

        }
    }

    IEnumerator WaitAndShowSwipe()
    {
        yield return new WaitForSeconds(1.0f);
        // Only a spin started during the wait cancels the hint; other state changes still let it
        // show.
        if(m_spinner._State == Spinner.State.Spinning)
        {
            yield break;
        }

        m_swipeTutorial.SetActive(true);
    }

    public void ActivateSpinThroughVideo()
    {
        m_swipeTutorial.SetActive(false);
        m_buttonBonusSpin.SetActive(false);
        m_buttonCollect.gameObject.SetActive(false);

        // In the Windows editor the ad is skipped and treated as watched.
        if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            OnVideoSuccess();
            return;
        }

        // Both result handlers remove these two again so they do not pile up on repeat ads; the
        // game-over page's own handlers stay.
        AdManager.OnRewardedAdSuccess += OnVideoSuccess;
        AdManager.OnRewardedAdFailed += OnVideoFailed;
        // Audio is off for the ad; both handlers turn it back on only if SaveData has audio
        // enabled.
        AudioManager.SetAudioState(false, false);

        AdManager.ShowRewardedVideo();
    }

    void OnVideoSuccess()
    {
        if(m_currentSpinType == Spinner.SpinType.Prize)
        {
            InitializeState(Spinner.State.WaitingForPrizeSpin);
        }
        else if(m_currentSpinType == Spinner.SpinType.Multiplier)
        {
            InitializeState(Spinner.State.WaitingForMultiplierSpin);
        }

        AdManager.OnRewardedAdSuccess -= OnVideoSuccess;
        AdManager.OnRewardedAdFailed -= OnVideoFailed;
        SpinnerTimer.SetTimerToZero();

        if(SaveData.AudioEnabled())
        {
            AudioManager.SetAudioState(true);
        }
    }

    void OnVideoFailed()
    {
        // The failure panel stays until CloseAdResult returns to the state from before the video
        // was requested.
        m_adResult.SetActive(true);

        AdManager.OnRewardedAdSuccess -= OnVideoSuccess;
        AdManager.OnRewardedAdFailed -= OnVideoFailed;
        if(SaveData.AudioEnabled())
        {
            AudioManager.SetAudioState(true);
        }
    }

    public void CloseAdResult()
    {
        if(m_currentSpinType == Spinner.SpinType.Prize)
        {
            InitializeState(Spinner.State.Initial);
        }
        else if(m_currentSpinType == Spinner.SpinType.Multiplier)
        {
            InitializeState(Spinner.State.AfterSpin);
        }

        m_adResult.SetActive(false);
    }

    public void Close()
    {
        m_spinner._Active = false;
        m_buttonBonusSpin.SetActive(false);
        m_buttonCollect.gameObject.SetActive(false);
        m_swipeTutorial.SetActive(false);

        // The content is hidden only after the clip ends, in CloseSequence.
        m_animator.Play(m_disappearClip.name);
        // A second close stops the first, so Open has only one routine to stop.
        if (m_closeRoutine != null)
        {
            StopCoroutine(m_closeRoutine);
        }
        m_closeRoutine = StartCoroutine(CloseSequence());

        // Restores the back button that Open redirected.
        IngameUIManager.Instance.SetDefaultBackButtonAction();

        AudioManager.Instance.PlaySFX(m_disappearAudio);
    }

    IEnumerator CloseSequence()
    {
        // Waits on the animator as a whole, so any clip still playing on it delays the hide.
        while(m_animator.isPlaying)
        {
            yield return null;
        }
        m_content.SetActive(false);
    }

    private void CheckFreeSpinWhenActive()
    {
        // Fires once per opening: m_hadFreeSpin is set after the restart and Open resets it from
        // the timer.
        if(SpinnerTimer.FreeSpinActive && !m_hadFreeSpin)
        {
            InitializeState(Spinner.State.Initial);
            m_hadFreeSpin = true;
        }
    }

    void Update()
    {
        if(!m_spinner._Active)
        {
            return;
        }

        CheckFreeSpinWhenActive();

        // Mouse button 0; Unity also reports a single touch as this button by default.
        m_down = Input.GetMouseButton(0);
        if (m_down && !m_wasDown) 
        {
            m_downPos = Input.mousePosition;
            m_wasDown = true;
            m_swiped = false;
        }       
        if (m_down) 
        {            
            // diff points from the current pointer back to the press point, so a positive x means
            // the pointer moved left.
            var diff = (m_downPos - Input.mousePosition).normalized;
            
            if ((m_downPos - Input.mousePosition).magnitude >= m_swipeThreshold && !m_swiped) 
            {                            
                m_swiped = true;
                // Only mostly horizontal drags spin, but a vertical drag past the threshold still
                // sets m_swiped and uses up the press.
                if (Mathf.Abs(diff.x) > Mathf.Abs(diff.y)) {
                    if (diff.x > 0) {
                        Swipe(SwipeDirection.Left);                    
                    } else { 
                        Swipe(SwipeDirection.Right);
                    }
                } 
            }           
        } 
        // Release clears the press so the next one records a fresh start point.
        if (Input.GetMouseButtonUp(0)) 
        {
            m_down = false;
            m_wasDown = false;
            m_swiped = false;
        }
    }

    private void Swipe(SwipeDirection dir)
    {
        // Left spins the multiplier ring and right the prize ring; each is ignored unless the
        // spinner waits for that ring.
        if(dir == SwipeDirection.Left)
        {
            m_spinner.SpinBottom();
        }
        else if(dir == SwipeDirection.Right)
        {
            m_spinner.SpinTop();
        }     
    }
}
