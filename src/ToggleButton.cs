/*
 * Shows the enabled or disabled visual of a toggle, switching both off first so exactly one ends
 * up active.
 */
using UnityEngine;

public class ToggleButton : MonoBehaviour
{
    public GameObject m_enabled;
    public GameObject m_disabled;

    public void SetState(bool enabled)
    {
        m_enabled.SetActive(false);
        m_disabled.SetActive(false);

        if (enabled)
            m_enabled.SetActive(true);
        else
            m_disabled.SetActive(true);
    }
}
