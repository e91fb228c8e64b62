/*
 * Shows a customization item's sprite on an image, either for a given item or for a random item
 * from RocketCustomization.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaScrollItem : MonoBehaviour 
{
    public Image m_image;

    public void Initialize(CustomizationItem item)
    {
        m_image.sprite = item.Sprite;
    }

    public void Randomize()
    {
        CustomizationItem item = RocketCustomization.Instance.GetRandomItem();
        Initialize(item);
    }
}
