/*
 * If a best score of 100 or more exists, places the marker at the height that score matches and
 * keeps moving it along x, with a trail width that grows with the current score.
 */
using System.Collections;
using UnityEngine;

public class HighscoreMarker : SingletonBehaviour<HighscoreMarker> {
    public float m_speed;

    public TrailRenderer m_trail;

    public void Initialize() {
        int bestScore = SaveData.GetBestScore();
        if(bestScore < 100) {
            return;
        }
        Vector3 pos = transform.position;
        pos.x = -100;
        // This reverses GameManager's height-to-score step: the height is score divided by
        // ScoreModifier, with x starting at -100.
        pos.y = bestScore / Constants.ScoreModifier;
        transform.position = pos;

        StartCoroutine(Move());

        // The width is 0.015 per point with a minimum of 5; for example, a score of 1000 gives 15.
        m_trail.startWidth = Mathf.Clamp(GameManager.Instance.Score * 0.015f, 5f, Mathf.Infinity);
        m_trail.endWidth = Mathf.Clamp(GameManager.Instance.Score * 0.015f, 5f, Mathf.Infinity);
    }

    IEnumerator Move() {
        while (true) {
            Vector3 pos = transform.position;
            pos.x += Time.deltaTime * m_speed;
            transform.position = pos;
            yield return null;
        }
    }
}
