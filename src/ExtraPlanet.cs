/*
 * Raises a planet object in proportion to the weighted score, and never places it lower than its
 * height at Start.
 */
using UnityEngine;

public class ExtraPlanet : MonoBehaviour {
    public float m_heightMultiplier = 0;

    float m_startHeight;

    private void Start() {
        m_startHeight = transform.position.y;
    }

    public void Place() {
        Vector3 position = transform.position;
        position.y = GameManager.Instance.Score * GameManager.CurrentPlanet.ScoreMultiplier * m_heightMultiplier;
        // With Mathf.Infinity as the max, the clamp only sets a floor. For example, score 1000 ×
        // multiplier 2 × 0.5 gives y = 1000, and any lower result is raised to m_startHeight.
        position.y = Mathf.Clamp(position.y, m_startHeight, Mathf.Infinity);
        transform.position = position;
    }
}
