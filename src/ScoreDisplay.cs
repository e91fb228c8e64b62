/*
 * Rewrites the score every frame as the game score times the current planet's multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreDisplay : MonoBehaviour
{
    public Text m_text;
    
    private void Update()
    {
        m_text.text = (GameManager.Instance.Score * GameManager.CurrentPlanet.ScoreMultiplier).ToString();
    }
}
