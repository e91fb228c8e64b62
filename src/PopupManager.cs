/*
 * Keeps the open popups on a stack and changes them only when no popup transition is running,
 * using the acting flag that Popup sets and clears. Opening over an existing popup closes the top
 * one and pushes the new one once that close finishes. Closing the top popup pops it and reopens
 * the one below after the same wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupManager : SingletonBehaviour<PopupManager>
{
    private Stack m_popups;
    private bool m_popupActing;

    private void Start()
    {
        m_popups = new Stack();
    }

    /// <summary>
    /// Returns without effect during a transition. With popSelf, the popup being closed is popped,
    /// so the new one replaces it instead of stacking above it.
    /// </summary>
    public void OpenPopup(Popup popup, bool popSelf = false)
    {
        if (m_popupActing) { return; }

        bool firstPopup = true;

        if (m_popups.Count > 0)
        {
            firstPopup = false;
            ClosePrevious(popup);

            if (popSelf) { m_popups.Pop(); }
        }

        if (!firstPopup) { return; }

        PushPopup(popup);
    }

    private void PushPopup(Popup popup)
    {
        m_popups.Push(popup);
        popup.Open();
    }

    public void CloseTopPopup()
    {
        if (m_popups.Count <= 0 || m_popupActing) { return; }

        Popup popup = (Popup) m_popups.Peek();
        popup.Close();
        m_popups.Pop();

        if (m_popups.Count > 0)
        {
            OpenPrevious();
        }
    }

    private void OpenPrevious()
    {
        Popup popup = (Popup) m_popups.Peek();

        StartCoroutine(OpenPreviousRoutine(popup));
    }

    public void ClearPopupStack()
    {
        ClosePrevious();
        m_popups.Clear();
    }

    private void ClosePrevious(Popup newPopup = null)
    {
        if (m_popups.Count <= 0) return;

        Popup currentPopup = (Popup) m_popups.Peek();
        currentPopup.Close();

        if (newPopup)
        {
            StartCoroutine(ClosePreviousRoutine(newPopup));
        }
    }

    private IEnumerator OpenPreviousRoutine(Popup popup)
    {
        while (m_popupActing) { yield return null; }
        popup.Open();
    }

    private IEnumerator ClosePreviousRoutine(Popup popup)
    {
        while (m_popupActing) { yield return null; }
        PushPopup(popup);
    }

    public void SetPopupActing(bool state)
    {
        m_popupActing = state;
    }
}
