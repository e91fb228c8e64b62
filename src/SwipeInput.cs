using UnityEngine;

/// <summary>
/// Watches the primary pointer as SpinnerPage does and hands each mostly horizontal swipe to
/// IngameUIManager.OnSwipe; one swipe per press.
/// </summary>
public class SwipeInput : MonoBehaviour
{
    public enum Direction
    {
        Left,
        Right
    }

    bool m_wasDown = false;
    Vector3 m_downPos = new Vector3(0f, 0f, 0f);
    bool m_swiped = false;
    float m_swipeThreshold = 40;

    void Update()
    {
        bool down = Input.GetMouseButton(0);
        if (down && !m_wasDown)
        {
            m_downPos = Input.mousePosition;
            m_swiped = false;
        }
        m_wasDown = down;

        if (down && !m_swiped && (m_downPos - Input.mousePosition).magnitude >= m_swipeThreshold)
        {
            m_swiped = true;
            // Down position minus current, so a positive x means the finger moved left.
            var diff = (m_downPos - Input.mousePosition).normalized;
            if (Mathf.Abs(diff.x) > Mathf.Abs(diff.y))
            {
                IngameUIManager.Instance.OnSwipe(diff.x > 0 ? Direction.Left : Direction.Right);
            }
        }
    }
}
