/*
 * Wires the required Button's click to open the assigned popup through PopupManager, which ignores
 * the click while a popup transition runs.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PopupOpenButton : MonoBehaviour
{
    [Header ("Drag any Popup from the scene here:")]
    public Popup m_popup;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OpenPopup);
    }

    private void OpenPopup()
    {
        PopupManager.Instance.OpenPopup(m_popup);
    }
}
