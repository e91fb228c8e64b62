/*
 * Drives the gacha buy button as a small press state machine. Enabling resets it to one of three
 * visuals: all items owned, affordable (raised) or unaffordable. Pointer down shows the pressed
 * visual, and leaving the button marks the press as cancelled. Releasing inside restores the
 * raised visual and purchases, which charges the item cost, shows the pressed visual again and
 * starts the gacha on the page found at start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonBuyGacha : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public GameObject m_upContent;
    public GameObject m_downContent;
    public GameObject m_notAvailableContent;
    public GameObject m_allOutContent;
    public Text[] m_priceTexts;

    /// <summary>
    /// Gates all three pointer handlers; it is set by Initialize or SetEnabled.
    /// </summary>
    private bool m_enabled;
    private bool m_exited;
    private GachaPage m_gachaPage;
    /// <summary>
    /// Set on purchase and cleared only by Initialize, so later releases are ignored until the
    /// button is enabled again.
    /// </summary>
    private bool m_gachaOnGoing;

    private void Start()
    {
        m_gachaPage = FindObjectOfType<GachaPage>();

        for (int i = 0; i < m_priceTexts.Length; i++)
        {
            m_priceTexts[i].text = ResourceManager.CustomizationItemCost.ToString();
        }
    }

    private void OnEnable()
    {
        Initialize();
    }

    public void SetEnabled(bool enabled)
    {
        m_enabled = enabled;
    }

    public void Initialize()
    {
        m_gachaOnGoing = false;

        m_upContent.SetActive(false);
        m_downContent.SetActive(false);
        m_notAvailableContent.SetActive(false);
        m_allOutContent.SetActive(false);

        if (SaveData.HasPlayerGotAllCustomizationItems())
        {
            m_allOutContent.SetActive(true);
            return;
        }

        if (ResourceManager.HasEnoughCoins(ResourceManager.CustomizationItemCost))
        {
            m_enabled = true;
            m_upContent.SetActive(true);
        }
        else
        {
            m_enabled = false;
            m_notAvailableContent.SetActive(true);
        }
    }

    public void Purchase()
    {
        // Both guards are checked again here, so a call made outside the pointer handlers still
        // cannot charge without coins or with every item already owned.
        if (SaveData.HasPlayerGotAllCustomizationItems())
        {
            return;
        }

        if (!ResourceManager.HasEnoughCoins(ResourceManager.CustomizationItemCost))
        {
            return;
        }

        ResourceManager.DeductCoins(ResourceManager.CustomizationItemCost);
        m_gachaOnGoing = true;

        m_upContent.SetActive(false);
        m_downContent.SetActive(true);
        m_gachaPage.StartGacha();
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (!m_enabled)
        {
            return;
        }

        AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.buttonGachaActivate);

        m_upContent.SetActive(false);
        m_downContent.SetActive(true);
        m_exited = false;
    }

    public void OnPointerUp(PointerEventData data)
    {
        // A release after the pointer has left the button, or while a gacha runs, buys nothing.
        if (!m_enabled || m_exited || m_gachaOnGoing)
        {
            return;
        }

        m_downContent.SetActive(false);
        m_upContent.SetActive(true);

        Purchase();
    }

    public void OnPointerExit(PointerEventData data)
    {
        if (!m_enabled)
        {
            return;
        }

        m_downContent.SetActive(false);
        m_upContent.SetActive(true);
        m_exited = true;
    }


}
