/*
 * Runs the gacha overlay. Open and Close play appear and disappear clips, and after each clip ends
 * they switch a camera object off or hide the content; one stored coroutine lets a newer open or
 * close cancel the older one. StartGacha draws a locked prize, saves it at once and runs a timed
 * reveal that blocks leaving. The reveal then closes this page and the customization page, assigns
 * the prize and refreshes the menu.
 */
using UnityEngine;
using System.Collections;

public class GachaPage : MonoBehaviour 
{
    public GameObject m_content;
    public Animation m_animator;
    public AnimationClip m_animClipAppear;
    public AnimationClip m_animClipDisappear;

    public GameObject m_camera;
    public GachaScrollItem[] m_gachaItems;
    public GachaScrollItem m_actualGachaItem;
    public GameObject m_scrollTextContent;
    public GameObject m_scrollPrizesContent;
    public Animation m_prizeAnimator;
    public ButtonBuyGacha m_buyButton;
    public GameObject m_closeButton;

    public ParticleSystem m_rewardParticle;

    public ScrollingLoopingText m_loopingText;

    private Coroutine m_sequence;

    public void Open()
    {
        m_content.SetActive(true);
        m_scrollTextContent.SetActive(true);
        m_scrollPrizesContent.SetActive(false);

        m_loopingText.Initialize();

        m_animator.Play(m_animClipAppear.name);
        // Only the latest of the open and close sequences runs, so neither acts after the other.
        if (m_sequence != null)
        {
            StopCoroutine(m_sequence);
        }
        m_sequence = StartCoroutine(OpenSequence());
        m_closeButton.SetActive(true);
        IngameUIManager.Instance.BackButtonAction = Close;
    }

    IEnumerator OpenSequence()
    {
        // The camera object stays on through the appear clip and goes off only once the clip ends.
        while (m_animator.isPlaying) 
        {
            yield return null;
        }
        m_camera.SetActive(false);
    }

    public void Close()
    {
        m_camera.SetActive(true);
        m_animator.Play(m_animClipDisappear.name);
        // Back now closes the whole customization page rather than only this overlay.
        IngameUIManager.Instance.BackButtonAction = IngameUIManager.Instance.CloseCustomizationPage;
        if (m_sequence != null)
        {
            StopCoroutine(m_sequence);
        }
        m_sequence = StartCoroutine(CloseSequence());
    }

    IEnumerator CloseSequence()
    {
        while (m_animator.isPlaying)
        {
            yield return null;
        }
        m_content.SetActive(false);
    }

    public void StartGacha()
    {
        RocketCustomization.Instance.ReInitializeGachaList();
        for (int i = 0; i < m_gachaItems.Length; i++)
        {
            m_gachaItems[i].Initialize(RocketCustomization.Instance.GetItemForGacha());
        }
        // The prize is drawn apart from the decorative scroll items and saved before the reveal
        // starts, so saving does not depend on the sequence finishing.
        CustomizationItem prize = RocketCustomization.Instance.GetRandomLockedItem();
        m_actualGachaItem.Initialize(prize);
        SaveData.SaveCustomizationItem(prize);
        m_scrollTextContent.SetActive(false);
        m_scrollPrizesContent.SetActive(true);
        m_prizeAnimator.Play();
        m_closeButton.SetActive(false);
        StartCoroutine(RandomizeSequence(prize));

        // With no back action and the close button hidden, neither back nor the close button can
        // leave the page until RandomizeSequence restores the default.
        IngameUIManager.Instance.BackButtonAction = null;
    }

    IEnumerator RandomizeSequence(CustomizationItem prizeItem)
    {
        m_buyButton.SetEnabled(false);
        // Timings are 3.5 s to the burst, 2.5 s more to closing and 0.5 s more to assigning, 6.5 s
        // in all.
        yield return new WaitForSeconds(3.5f);
        m_rewardParticle.Play();

        AchievementManager.Instance.OnCustomizationItemReceived(prizeItem);

        ExplosionFlash.Instance.Flash();
        yield return new WaitForSeconds(2.5f);
        // Close stops only the stored open or close coroutine, not this one. It also sets the back
        // key to CloseCustomizationPage, which is why the default action is set last.
        Close();
        IngameUIManager.Instance.CloseCustomizationPage();
        yield return new WaitForSeconds(0.5f);
        RocketCustomization.Instance.AssignItem(prizeItem);
        AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.rocketConstruct);
        RocketEffects.Instance.PlayConstructParticle();
        IngameUIManager.Instance.CustomizationPage.UpdateButtonStates();
        IngameUIManager.Instance.MainPage.UpdateCustomizationIcon();

        IngameUIManager.Instance.SetDefaultBackButtonAction();
    }
}
