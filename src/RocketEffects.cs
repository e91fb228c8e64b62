/*
 * Controls the rocket's visual effects: flame and smoke particles, trails, explosions, the
 * parachute and the tutorial hint. Each frame it keeps the flame and trail at the back end of the
 * current engine and scales the thruster to match it. Start reads the engine stack that Rocket
 * builds in Awake, then creates two explosion pools that are handed out in order. Rocket and its
 * state hooks call the public methods at countdown, ignition, engine swaps, explosions and
 * landing.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FlameEffectVariables
{
	public Transform FlameParent;
	public ParticleSystem ParticleBasicFlame;
	public ParticleSystem ParticleCountdownSmoke;

	public ParticleSystem ParticlePerfect1;
	public ParticleSystem ParticlePerfect2;
	public ParticleSystem ParticlePerfect3;
}

[System.Serializable]
public class TrailEffectVariables
{
	public Transform TrailParent;
	public TrailRenderer[] Trails;
	public GameObject TrailGlow;

	/// <summary>
	/// Toggles the whole trail object, not the separate renderers.
	/// </summary>
	public void SetTrailVisible(bool enabled)
	{
		TrailParent.gameObject.SetActive(enabled);
	}
}

public class RocketEffects : SingletonBehaviour<RocketEffects>
{
	public Transform m_iceParticleParent;
	public ParticleSystem m_iceParticles;
	public ParticleSystem m_peopleParticles;

	#region Variables
	[SerializeField] public TrailEffectVariables TrailEffectVariables;
	[SerializeField] public FlameEffectVariables FlameEffectVariables;
	public GameObject m_explosionPrefab;
	public GameObject m_rocketExplosionPrefab;
	public GameObject m_rocketPiecePrefab;
	public GameObject m_parachutePrefab;
	public GameObject m_tutorialPrefab;
	private GameObject m_tutorialObject;

	public Transform m_thrusterParent;

	public Transform m_constructParticleParent;
	public ParticleSystem m_constructParticle;

	public AudioClip[] m_peopleDeadClips;

	private int m_engineExplosionIndex = 0;
	private int m_genericExplosionIndex = 0;
	private List<ExplosionEffect> m_engineExplosions = new List<ExplosionEffect>();
	private List<ExplosionEffect> m_genericExplosions = new List<ExplosionEffect>();

	private Coroutine m_basicFlameScaleRoutine;

	public enum PerfectParticle
	{
		Perfect1,
		Perfect2,
		Perfect3
	}
	#endregion

	// Use this for initialization
	void Start ()
	{
		TrailEffectVariables.SetTrailVisible(false);
		// Engines[Count-1] is the highest engine in the stack, so the ice and construction
		// particles start at the top.
		m_iceParticleParent.position = Rocket.Instance.Engines[Rocket.Instance.Engines.Count - 1].transform.position;
		m_constructParticleParent.position = Rocket.Instance.Engines[Rocket.Instance.Engines.Count - 1].transform.position;
		PrewarmEngineExplosions();
		PrewarmGenericExplosions();
	}

	// Update is called once per frame
	void Update ()
	{
		EffectPositions();
		UpdateThrusterScale();
	}

	public void UpdateThrusterScale()
	{
		if (!m_thrusterParent)
		{
			return;
		}
		// The thruster follows the scale of whichever engine is Engines[0] at the time.
		float scale = Rocket.Instance.Engine.ThrusterScale;
		m_thrusterParent.localScale = new Vector3(scale, scale, scale);
	}

	public void InstantiateTutorialObj(Vector3 pos)
	{
		m_tutorialObject = GameObject.Instantiate(m_tutorialPrefab, pos, Quaternion.identity);
		m_tutorialObject.transform.parent = Rocket.Instance.transform;
	}

	public void DeleteTutorial()
	{
		if (m_tutorialObject)
		{
			m_tutorialObject.SetActive(false);
		}
	}

	public void SetBasicFlame( bool enabled )
	{
		if (enabled)
		{
			FlameEffectVariables.ParticleBasicFlame.Play();
		}
		else
		{
			FlameEffectVariables.ParticleBasicFlame.Stop();
		}
	}

	public void SetCountdownSmoke( bool enabled )
	{
		// The trail is shown on both calls, so the trail stays visible once the countdown smoke
		// stops.
		TrailEffectVariables.SetTrailVisible(true);
		if (enabled)
		{
			m_iceParticles.Play();
			FlameEffectVariables.ParticleCountdownSmoke.Play();
		}
		else
		{
			m_iceParticles.Stop();
			FlameEffectVariables.ParticleCountdownSmoke.Stop();
		}
	}

	/// <summary>
	/// Puts the flame and trail at the far end of the current engine along its local -z axis. With
	/// m_height 2 and localScale.z 0.5, the point is 1 unit behind the engine's scaleable pivot.
	/// </summary>
	private void EffectPositions()
	{
		if (!Rocket.Instance.Alive || Rocket.Instance.Engine == null)
		{
			return;
		}
		Transform scaleable = Rocket.Instance.Engine.m_scaleable;
		float height = Rocket.Instance.Engine.m_height;

		Vector3 dir = scaleable.TransformVector(new Vector3(0, 0, -1));
		dir.Normalize();

		height = scaleable.localScale.z * height;

		Vector3 pos = scaleable.position + dir * height;

		FlameEffectVariables.FlameParent.position = pos;
		TrailEffectVariables.TrailParent.position = pos;
	}

	public void RocketExplosion(Vector3 pos)
	{
		m_thrusterParent.gameObject.SetActive( false);
		TrailEffectVariables.TrailGlow.SetActive(false);

		CameraFollow.Instance.Shake(0.7f, 0.97f, 3);
		ExplosionFlash.Instance.Flash();

		int deadPeople = ResourceManager.CurrentPeopleInRocket;
		// The death count is clamped to 0..100. At 0 the method returns after the shake and flash,
		// so no scream or people particles play.
		deadPeople = Mathf.Clamp(deadPeople, 0, 100);
		if (deadPeople <= 0)
			return;

		int chosenScream = Random.Range(0, m_peopleDeadClips.Length);
		AudioManager.Instance.PlaySFX(m_peopleDeadClips[chosenScream], 1f, 1f, true);

		var emission = m_peopleParticles.emission;

		// A single burst whose min and max are both the death count emits exactly that many
		// particles.
		ParticleSystem.Burst[] bursts = new ParticleSystem.Burst[1];
		bursts[0].minCount = (short)deadPeople;
		bursts[0].maxCount = (short)deadPeople;
		emission.SetBursts(bursts);


		m_peopleParticles.Play();
	}

	public void GenerateGenericExplosion(Vector3 pos)
	{
		var explosion = GetGenericExplosion();
		explosion.gameObject.SetActive(true);
		explosion.Explode(pos);

		if (GameManager.State == GameState.GameOver)
		{
			AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.smallExplosion, 0.2f, 1f, false);
		}
	}

	/// <summary>
	/// Creates 19 inactive engine explosions up front. Each request hands out the next one in list
	/// order.
	/// </summary>
	private void PrewarmEngineExplosions()
	{
		int count = 19;
		for (int i = 0; i < count; i++)
		{
			GameObject explosion = Instantiate(m_rocketExplosionPrefab, Vector3.zero, Quaternion.identity);
			var explosionComp = explosion.GetComponent<ExplosionEffect>();
			m_engineExplosions.Add(explosionComp);
			explosionComp.Initialize();
			explosion.SetActive(false);
		}
	}

	private ExplosionEffect GetEngineExplosion()
	{
		var explosion = m_engineExplosions[m_engineExplosionIndex];
		m_engineExplosionIndex++;

		return explosion;
	}

	/// <summary>
	/// Creates 50 inactive generic explosions, handed out in order like the engine pool.
	/// </summary>
	private void PrewarmGenericExplosions()
	{
		int count = 50;
		for (int i = 0; i < count; i++)
		{
			GameObject explosion = Instantiate(m_explosionPrefab, Vector3.zero, Quaternion.identity);
			var explosionComp = explosion.GetComponent<ExplosionEffect>();
			m_genericExplosions.Add(explosionComp);
			explosionComp.Initialize();
			explosion.SetActive(false);
		}
	}

	private ExplosionEffect GetGenericExplosion()
	{
		var explosion = m_genericExplosions[m_genericExplosionIndex];
		m_genericExplosionIndex++;

		return explosion;
	}

	public void GenerateEngineExplosion(Vector3 pos)
	{
		var explosion = GetEngineExplosion();
		explosion.gameObject.SetActive(true);
		explosion.Explode(pos);
	}

	public void OpenParachute()
	{
		Rocket.Instance.RB.isKinematic = true;
		Rocket.Instance.Engine.gameObject.SetActive( false );
		FlameEffectVariables.ParticleBasicFlame.gameObject.SetActive(false);

		// The parachute spawns at the bottom engine's position, which is the capsule's current
		// base.
		Vector3 pos = Rocket.Instance.Engines[0].transform.position;
		GameObject.Instantiate(m_parachutePrefab, pos, Quaternion.identity);

		AudioManager.Instance.StopCapsuleFallLoop();
	}

	/// <summary>
	/// Stops any running size ramp before starting another, so only one ramp writes the flame size
	/// at a time.
	/// </summary>
	public void StartBasicFlameScale( float time )
	{
		if (m_basicFlameScaleRoutine != null)
		{
			StopCoroutine(m_basicFlameScaleRoutine);
		}
		m_basicFlameScaleRoutine = StartCoroutine(BasicFlameScale(time));
	}

	System.Collections.IEnumerator BasicFlameScale( float time )
	{
		float timer = 0;
		while (timer <= 1f)
		{
			ParticleSystem.MainModule main = FlameEffectVariables.ParticleBasicFlame.main;
			main.startSize = Mathf.Lerp(0.1f, 0.9f, timer);
			// The timer is normalized, so the size moves from 0.1 to 0.9 over 'time' seconds.
			timer += Time.deltaTime / time;
			yield return null;
		}
	}

	public void SetBasicFlameScale(float scale)
	{
		// The running ramp is stopped so it cannot overwrite the fixed size on its next frame.
		if (m_basicFlameScaleRoutine != null)
		{
			StopCoroutine(m_basicFlameScaleRoutine);
		}

		ParticleSystem.MainModule main = FlameEffectVariables.ParticleBasicFlame.main;
		main.startSize = scale;
	}

	public void HideBasicFlame()
	{
		FlameEffectVariables.ParticleBasicFlame.gameObject.SetActive(false);
	}

	public void PlayPerfectParticle( PerfectParticle type )
	{
		// The basic flame shrinks to 0 while the perfect particle plays for the same pause time
		// that Rocket gives the next engine.
		SetBasicFlameScale(0);
		if (type == PerfectParticle.Perfect1)
		{
			StartCoroutine( PlayParticleThenStop(FlameEffectVariables.ParticlePerfect1, Constants.PerfectPauseTime1 ));
		}
		else if (type == PerfectParticle.Perfect2)
		{
			StartCoroutine(PlayParticleThenStop(FlameEffectVariables.ParticlePerfect2, Constants.PerfectPauseTime2));
		}
		else if (type == PerfectParticle.Perfect3)
		{
			StartCoroutine(PlayParticleThenStop(FlameEffectVariables.ParticlePerfect3, Constants.PerfectPauseTime3));
		}
	}

	System.Collections.IEnumerator PlayParticleThenStop(ParticleSystem ps, float delay)
	{
		ps.Play();

		yield return new WaitForSeconds(delay);

		ps.Stop();
	}

	public void StartTrailScale()
	{
		StartCoroutine(TrailScale(GameManager.Instance.Score * 0.02f));
	}

	public void StartTrailReverseScale()
	{
		StartCoroutine(TrailScale(-GameManager.Instance.Score * 0.02f, true));
	}

	/// <summary>
	/// Changes every trail's width by 'add' per second for about 0.67 s (time rises by 1.5 per
	/// second). Score 500 gives add 10, so about +6.7 units. Width is clamped to 0..30, and the end
	/// width is set equal to the start width.
	/// </summary>
	System.Collections.IEnumerator TrailScale( float add, bool endAtZero = false )
	{
		float time = 0;
		while (time <= 1)
		{
			for (int i = 0; i < TrailEffectVariables.Trails.Length; i++)
			{
				TrailEffectVariables.Trails[i].startWidth += add  * Time.deltaTime;
				TrailEffectVariables.Trails[i].endWidth += add * Time.deltaTime;
				float clampedValue = Mathf.Clamp(TrailEffectVariables.Trails[i].startWidth, 0, 30);
				TrailEffectVariables.Trails[i].startWidth = clampedValue;
				TrailEffectVariables.Trails[i].endWidth = clampedValue;
			}
			time += Time.deltaTime * 1.5f;
			yield return null;
		}

		if (endAtZero)
		{
			TrailEffectVariables.TrailParent.gameObject.SetActive(false);
		}
	}

	public void PlayConstructParticle()
	{
		m_constructParticle.Play();
	}
}
