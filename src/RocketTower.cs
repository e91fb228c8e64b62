/*
 * Sets the launch tower's size from the number of engines and the planet's multiplier, then
 * animates it and raises its bridges at ignition.
 */
using UnityEngine;

public class RocketTower : SingletonBehaviour<RocketTower>
{
	public Animation m_animator;

	public Bridge[] m_bridges;

	public float m_earthScaleMultiplier;
	public float m_marsScaleMultiplier;

	private float m_scaleMultiplier;

	private void Start()
	{
		// Only Earth and Mars set a multiplier.
		if (GameManager.CurrentPlanet.Origin == Planet.Type.Earth)
		{
			m_scaleMultiplier = m_earthScaleMultiplier;
		}
		else if (GameManager.CurrentPlanet.Origin == Planet.Type.Mars)
		{
			m_scaleMultiplier = m_marsScaleMultiplier;
		}
		SetScale();
	}

	public void SetScale()
	{
		// For example, 8 engines with a multiplier of 0.5 give a uniform scale of 4. The bridges
		// then apply their own scaling.
		float scale =
			Rocket.Instance.Engines.Count * m_scaleMultiplier;
		transform.localScale = new Vector3(scale, scale, scale);

		for (int i = 0; i < m_bridges.Length; i++)
		{
			m_bridges[i].SetScale();
		}
	}

	public void OnIgnition()
	{
		m_animator.Play();
		for (int i = 0; i < m_bridges.Length; i++)
		{
			m_bridges[i].RaiseBridge();
		}
	}

	public void SpawnPeople()
	{
		int index = Random.Range(0, m_bridges.Length);
		m_bridges[index].SpawnPeople();
	}
}
