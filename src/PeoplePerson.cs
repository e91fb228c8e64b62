/*
 * Slides a figure along +x every frame: 1.2 units/s for its first 0.1 s, then 0.7 times
 * m_multiplier. While enabled it listens for GameManager.OnIgnition, which raises the multiplier
 * to 7, giving 4.9 units/s.
 */
using UnityEngine;

public class PeoplePerson : MonoBehaviour {
	private float m_speed;
	private float m_timer;
	private float m_multiplier = 1f;

	void Start() {
		transform.localScale *= Random.Range(0.6f, 0.9f);
	}

	private void Update() {
		if (m_timer < 0.1f)
			m_speed = 1.2f;
		else
			m_speed = 0.7f * m_multiplier;
		m_timer += Time.deltaTime;
		
		Vector3 pos = transform.position;
		pos.x += m_speed * Time.deltaTime;
		transform.position = pos;
    }

	private void OnEnable() {
		GameManager.OnIgnition += OnLaunch;

	}

	private void OnDisable() {
		GameManager.OnIgnition -= OnLaunch;
	}
	
	private void OnLaunch() {
		m_multiplier = 7f;
    }
	
}
