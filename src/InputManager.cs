/*
 * Turns the held state of the primary mouse button into flags that are true only on the frame it
 * goes down or is released, which other scripts can read statically.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
    public static bool OnDown { get; private set; }
    public static bool OnRelease { get; private set; }

    private bool m_wasDown;
    Vector2 m_downPos = Vector2.zero;

    void Update() {
        bool down = Input.GetMouseButton(0);

        OnDown = !m_wasDown && down;
        OnRelease = m_wasDown && !down;

        m_wasDown = down;
    }
}
