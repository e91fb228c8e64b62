/*
 * On Start, picks one environment at random and hides all the others; it also lets callers turn
 * the scene light to a fixed angle and re-place each ExtraPlanet found at Start.
 */
using UnityEngine;

public class EnvironmentManager : SingletonBehaviour<EnvironmentManager> {
    public GameObject[] m_environments;

    public Transform m_light;

    ExtraPlanet[] m_extraPlanets;

    private void Start() {
        // The integer Random.Range leaves out the max, so the index runs from 0 to Length-1 and at
        // least one environment must be assigned.
        int randomIndex = Random.Range(0, m_environments.Length);

        for (int i = 0; i < m_environments.Length; ++i) {
            m_environments[i].SetActive(false);
        }

        m_environments[randomIndex].SetActive(true);

        m_extraPlanets = FindObjectsOfType<ExtraPlanet>();
    }

    public void SetMarsLight() {
        m_light.eulerAngles = new Vector3(-37f, 63f, 13f);
    }

    public void SetExtraPlanets() {
        for(int i = 0; i < m_extraPlanets.Length; ++i) {
            m_extraPlanets[i].Place();
        }
    }
}
