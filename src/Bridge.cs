/*
 * Sizes the bridge against the launch floor, spawns people beside it and plays its raise
 * animation.
 */
using UnityEngine;

public class Bridge : MonoBehaviour {

    public Animation m_animation;
    public GameObject m_peoplePrefab;
    public Transform m_peopleSpawnerPos;

    public Transform m_measurePoint;

    //Scales the bridge to fit the floor depending on the rocket size
    public void SetScale() {
        int safetyIterations = 0;
        transform.localScale = new Vector3(1f, 1f, 0.3f);

        // Grows 2% per step until the measure point passes x = -0.15. The 35-step cap stops growth
        // at about twice the start scale, since 1.02^35 ≈ 2.
        while(m_measurePoint.position.x < -0.15f && safetyIterations < 35) {
            transform.localScale *= 1.02f;
            safetyIterations++;
        }
    }

    public void SpawnPeople() {
        GameObject spawn = Instantiate(m_peoplePrefab, m_peopleSpawnerPos.position, Quaternion.identity);
        spawn.transform.parent = m_peopleSpawnerPos.parent;
    }

    public void RaiseBridge() {
        m_animation.Play();
    }
}
