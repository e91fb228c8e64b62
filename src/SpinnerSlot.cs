/*
 * Writes a label into the TextMesh on this object or, if there is none, the first one found among
 * its children.
 */
using UnityEngine;

public class SpinnerSlot : MonoBehaviour
{
    private TextMesh m_text;

    public void Initialize(string str)
    {
        m_text = GetComponent<TextMesh>();

        if (m_text == null)
        {
            m_text = GetComponentInChildren<TextMesh>();
        }

        m_text.text = str;
    }
}
