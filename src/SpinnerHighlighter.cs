/*
 * Tags a highlight object with the type Spinner.SetHighlight compares.
 */
using UnityEngine;

public class SpinnerHighlighter : MonoBehaviour
{
    public Spinner.Highlight m_type;
}
