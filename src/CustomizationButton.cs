/*
 * One button in the customization grid for a single item. Initialize stores the item and refreshes
 * the state. Owned items show their sprite at the item's scale, plus a highlight when they match
 * the last used item; other items show the locked content. Clicking an owned item assigns it to
 * the rocket and asks the parent page to update its buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizationButton : MonoBehaviour
{
    public Image m_iconImage;
    public GameObject m_unlockedContent;
    public GameObject m_lockedContent;
    public GameObject m_selectedHighlighter;

    private CustomizationPage m_customizationPage;

    public CustomizationItem Item { get; private set; }

    private void Start()
    {
        m_customizationPage = GetComponentInParent<CustomizationPage>();
    }

    public void Initialize(CustomizationItem item)
    {
        m_selectedHighlighter.SetActive(false);
        Item = item;
        CheckState();
    }

    public void CheckState()
    {
        m_unlockedContent.SetActive(false);
        m_lockedContent.SetActive(false);

        if (SaveData.OwnsCustomizationItem(Item))
        {
            m_iconImage.sprite = Item.Sprite;
            m_iconImage.transform.localScale = new Vector3(Item.IconScaleFactor, Item.IconScaleFactor, 1);
            m_unlockedContent.SetActive(true);
            m_selectedHighlighter.SetActive(false);

            // Items are matched by Name, not by reference.
            if (SaveData.GetLastUsedCustomizationItem().Name == Item.Name)
            {
                m_selectedHighlighter.SetActive(true);
            }
        }
        else
        {
            m_lockedContent.gameObject.SetActive(true);
        }
    }

    public void AssignItem()
    {
        if (! SaveData.OwnsCustomizationItem(Item))
        {
            return;
        }

        m_selectedHighlighter.SetActive(true);
        RocketCustomization.Instance.AssignItem(Item);
        // The page is looked up in Start, so this needs Start to have run first.
        m_customizationPage.UpdateButtonStates();
    }
}
