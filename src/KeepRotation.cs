/*
 * Resets the object's world rotation every frame to the one captured in Start.
 */
using UnityEngine;

public class KeepRotation : MonoBehaviour
{
    private Vector3 m_orig;

    void Start()
    {
        m_orig = transform.eulerAngles;
    }

    void Update()
    {
        transform.eulerAngles = m_orig;
    }
}
