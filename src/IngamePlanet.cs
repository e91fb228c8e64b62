/*
 * Runs the planet in the scene: it fills the surface with people, shows the planet assets once
 * Mars is reachable, moves the planet near the end of a flight, and now and then has a random
 * person speak. Only people spawned within m_maxRadiusForSpeechBubble of m_centerNode join
 * PeopleOnPlanet, and IsWithinSpeechArea removes them once they leave that radius. The speech
 * routine only picks from that list after a landing on this planet, and m_speechBubbleActive
 * blocks new bubbles until SetSpeechBubbleActive(false) is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IngamePlanet : SingletonBehaviour<IngamePlanet> {
    public Transform LandNode;
    public Transform CameraNode;
    public bool LandedOnEarth { get; set; }

    public float m_maxRadiusForSpeechBubble;
    public Transform m_centerNode;
    public BoxCollider m_peopleArea;
    public GameObject m_personPrefab;
    /// <summary>
    /// Holds only the people who can speak, not every person spawned.
    /// </summary>
    public List<PeopleOnPlanet> PeopleOnPlanet = new List<PeopleOnPlanet>();

    bool m_speechBubbleActive;

    public GameObject[] m_planetAssets;

    private void Start() {
        Rank rank = Ranks.GetCurrentRank();

        // At rank index 0 the count is the number of people on the next planet (Mars from Earth,
        // Europa from Mars), capped at 5. Other ranks spawn the rank's PeopleOnPlanet minus one,
        // so a value of 1 spawns nobody.
        if (rank.Index == 0) {
            int count = 0;
            if (GameManager.CurrentPlanet.Origin == Planet.Type.Earth) {
                count = ResourceManager.CurrentPeopleInMars;
            }
            else if (GameManager.CurrentPlanet.Origin == Planet.Type.Mars) {
                count = ResourceManager.CurrentPeopleInEuropa;
            }
            count = Mathf.Clamp(count, 0, 5);
            for (int i = 0; i < count; ++i) {
                InstantiatePerson();
            }
        } else {
            int count = Ranks.GetCurrentRank().PeopleOnPlanet - 1;
            for (int i = 0; i < count; ++i) {
                InstantiatePerson();
            }
        }

        // Spawn positions were already taken from this collider's bounds above, so it can be
        // turned off now.
        m_peopleArea.gameObject.SetActive(false);

        SetPlanetAssets();

        StartCoroutine(SpeechBubbleRoutine());
    }

    void OnDrawGizmos() {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(m_centerNode.position, m_maxRadiusForSpeechBubble);
    }

    IEnumerator SpeechBubbleRoutine() {
        while (true) {

            // Checks every 0.1 s until someone can speak and the game has ended with a landing on
            // this planet.
            if(PeopleOnPlanet.Count <= 0 || GameManager.Instance.EndReason != GameManager.EndSituation.LandedOnPlanet) {
                yield return new WaitForSeconds(0.1f);
                continue;
            }

            float delay = Random.Range(5f, 15f);
            yield return new WaitForSeconds(delay);

            // These conditions are checked again because the list and the flags can change during
            // the 5–15 s wait.
            if (!m_speechBubbleActive && !LandedOnEarth && PeopleOnPlanet.Count > 0) {
                int rand = Random.Range(0, PeopleOnPlanet.Count);

                SetSpeechBubbleActive(true);
                PeopleOnPlanet[rand].MakeSpeechBubble();
            }
        }
    }

    public void SetSpeechBubbleActive(bool active) {
        m_speechBubbleActive = active;
    }

    public void Place() {
        int score = GameManager.Instance.Score;
        bool marsUnlock = GameManager.IsPlanetEnabled(Planet.Type.Mars);

        Vector3 position = Vector3.zero;
        // The planet moves only when the score is within the 500-point margin and Mars is enabled.
        // For example, a score of 10000 gives (900, 4600), capped at (1190, 4985) with z at 0;
        // otherwise it stays where it is.
        if (GameManager.Instance.IsPlanetReachedMinus() && marsUnlock) {
            position.x = score * 0.09f;
            position.y = score * 0.46f;

            position.x = Mathf.Clamp(position.x, 0f, 1190f);
            position.y = Mathf.Clamp(position.y, 0f, 4985f);

            transform.position = position;
        }
    }

    public void SetPlanetAssets() {
        // The assets follow the people-count check for Mars, not the engine-count check that
        // IsPlanetEnabled uses.
        bool marsUnlock = GameManager.IsPlanetAccessible(Planet.Type.Mars);

        for(int i = 0; i < m_planetAssets.Length; ++i) {
            m_planetAssets[i].SetActive(marsUnlock);
        }
    }

    void InstantiatePerson() {
        Vector3 bottomLeft = m_peopleArea.bounds.min;
        Vector3 topRight = m_peopleArea.bounds.max;

        // Picks a uniform random point inside the spawn box.
        Vector3 spawnPos = new Vector3(Random.Range(bottomLeft.x, topRight.x), Random.Range(bottomLeft.y, topRight.y), Random.Range(bottomLeft.z, topRight.z));

        GameObject go = Instantiate(m_personPrefab, spawnPos, Quaternion.identity);
        go.transform.parent = transform;
        PeopleOnPlanet p = go.GetComponent<PeopleOnPlanet>();
        p.SetOnSurface(false);

        // Whether the person can speak is decided once, from the spawn point; IsWithinSpeechArea
        // can later remove them.
        if ((go.transform.position - m_centerNode.position).magnitude <= m_maxRadiusForSpeechBubble) {
            PeopleOnPlanet.Add(p);
        }
    }

    /// <summary>
    /// Removes p only if it is listed and now outside the radius; people are never added back here.
    /// </summary>
    public void IsWithinSpeechArea(PeopleOnPlanet p) {
        if (!PeopleOnPlanet.Contains(p)) {
            return;
        }

        if ((p.transform.position - m_centerNode.position).magnitude <= m_maxRadiusForSpeechBubble) {
            return;
        }

        PeopleOnPlanet.Remove(p);

    }
}
