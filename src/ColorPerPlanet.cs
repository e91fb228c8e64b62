/*
 * On Awake, tints this object's Image with the current planet's base colour. If a Shadow is
 * present, it also gets the planet's shadow colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPerPlanet : MonoBehaviour
{

    private void Awake()
    {
        var image = GetComponent<Image>();
        image.color = GameManager.CurrentPlanet.Colors.Base;

        var shadow = GetComponent<Shadow>();
        if(shadow != null)
        {
            shadow.effectColor = GameManager.CurrentPlanet.Colors.Shadow;
        }
    }
}
