/*
 * Wires the required Button's click to PopupManager.CloseTopPopup, so a click closes whichever
 * popup is on top.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PopupCloseButton : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(Close);
    }

    private void Close()
    {
        PopupManager.Instance.CloseTopPopup();
    }
}
