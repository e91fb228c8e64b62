/*
 * Runs one launch of the stacked rocket. It builds the engine stack from the saved customization,
 * runs the countdown and ignition coroutines, then pushes the rocket every physics step while the
 * state is Flying. Engines[0] is the bottom, active engine: each tap (ThrustBoost) uses it up, the
 * next engine moves to index 0, and a tap on the last engine ends the flight through GameOver. A
 * burnout raised by Engine.OnEngineBurntOut blows the rocket up through MissedBoost instead. After
 * game over, FixedUpdate follows the falling capsule until it opens its parachute or explodes at
 * ground level.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rocket : SingletonBehaviour<Rocket>
{
	#region ----------------------Public Variables------

	[SerializeField] public IgnitionVariables IgnitionVariables;
	[SerializeField] public FlyingVariables FlyingVariables;
	public EngineTop EngineTopPrefab;

	#endregion

	#region ----------------------Private Variables-

	/// <summary>
	/// Root object of the spawned top piece, kept so that a rebuild can destroy it before spawning
	/// the next one.
	/// </summary>
	private GameObject m_engineTop;

	public Engine[] EngineSetup;
	/// <summary>
	/// Starts on the ignition curve, then each boost adds to it; FixedUpdate turns it into a force.
	/// </summary>
	public float CurrentThrust { get; private set; }
	public Rigidbody RB { get; private set; }
	public EngineTop EngineTop { get; private set; }
	public List<Engine> Engines { get; private set; }
	public int EnginePiecesLeft { get; private set; }
	public Engine Engine { get; private set; }
	public CustomizationItem CurrentItem { get; private set; }
	/// <summary>
	/// Cleared when the capsule reaches y &lt;= 0 or its parachute opens, so either ending happens
	/// once; RocketEffects stops moving the flame once this is false.
	/// </summary>
	public bool Alive { get; private set; }
	/// <summary>
	/// Set only while flying, once above 30 units; the parachute checks after game over depend on
	/// it.
	/// </summary>
	public bool HasReachedParachuteAltitude { get; private set; }
	public bool HasParachuteOpened { get; private set; }
	public bool HasReachedMarsParachutePosition { get; private set; }

	private int EngineIndex;

	public AnimationCurve ScaleCurve;
	public AnimationCurve BoostCurve;
	public AnimationCurve BoostCurveSlow;

	public AnimationCurve ScaleTimeCurve;

	private bool m_hasGoneThroughClouds;

	public bool m_debugHighscoreTestMode = false;

	private GameObject m_previousTopModel;

	private bool m_ejectAudioPlayed = false;

	/// <summary>
	/// Whole-unit peak height, kept across physics steps so FixedUpdate can tell that the rocket is
	/// falling.
	/// </summary>
	private int m_peakHeight;

	#endregion

	#region ----------------------Private Methods-

	public override void Awake()
	{
		base.Awake();

		// The list must exist before InitializeEngines, which clears it and fills it; other
		// objects' Start methods read the stack built here.
		Engines = new List<Engine>();
		RB = GetComponent<Rigidbody>();

		Alive = true;

		InitializeEngines(SaveData.GetLastUsedCustomizationItem());
	}

	/// <summary>
	/// Subscribes to a static event, so the handler is removed in OnDisable. Debug highscore mode
	/// skips it so that a burnout cannot end the run.
	/// </summary>
	void OnEnable()
	{
		if (!m_debugHighscoreTestMode)
		{
			Engine.OnEngineBurntOut += MissedBoost;
		}
	}

	void OnDisable()
	{
		if (!m_debugHighscoreTestMode)
		{
			Engine.OnEngineBurntOut -= MissedBoost;
		}
	}

	/// <summary>
	/// Rebuilds the whole stack for a customization item: old engines and top go first, then one
	/// engine per saved engine count is spawned, tinted and stacked, and the top piece is placed
	/// above the highest one.
	/// </summary>
	public void InitializeEngines(CustomizationItem item)
	{
		CurrentItem = item;

		for (int i = 0; i < Engines.Count; i++)
		{
			Destroy(Engines[i].gameObject);
		}
		Engines.Clear();

		int engineIndex = -1;
		int engineUsableAmount = SaveData.GetEngineCount();

		int colorIndex = 0;

		// Walks EngineSetup from the last index down, so EngineSetup[n-1] becomes Engines[0] at
		// the origin and EngineSetup[0] ends up highest in the stack.
		for (int i = SaveData.GetEngineCount()-1; i >= 0; i--)
		{
			GameObject engineInstance = Instantiate(EngineSetup[i].gameObject, Vector3.zero, Quaternion.identity);
			Engine engineComp = engineInstance.GetComponent<Engine>();
			engineComp.transform.parent = transform;
			Engines.Add(engineComp);

			engineComp.SetMaterial(item, item.EngineColors[colorIndex]);

			// The first engine stays at the origin; every later engine is placed on top of the
			// bounds of the one added before it.
			if (engineIndex >= 0)
			{
				engineComp.transform.position = Engines[engineIndex].GetBoundsTopPosition();
			}
			engineIndex++;
			// With 5 engines, k runs 0..4, so the curve is read at 1, 0.75, 0.5, 0.25 and 0: the
			// bottom engine gets the curve's end value and the top engine its start value.
			engineComp.m_scaleTime = ScaleTimeCurve.Evaluate(1 - (float)engineIndex / (engineUsableAmount-1) );
			engineComp.Initialize(i);

			colorIndex++;
			// Colors cycle: with 3 colors and 5 engines the indices are 0,1,2,0,1.
			if (colorIndex >= item.EngineColors.Length)
				colorIndex = 0;
		}
		Engine = Engines[0];
		EnginePiecesLeft = Engines.Count;

		if (EngineTop)
		{
			Destroy(EngineTop);
			EngineTop = null;
		}

		if (m_engineTop)
		{
			Destroy(m_engineTop);
		}
		m_engineTop = Instantiate(EngineTopPrefab.gameObject, Vector3.zero, Quaternion.identity);
		EngineTop = m_engineTop.GetComponent<EngineTop>();
		m_engineTop.transform.parent = transform;
		// After the loop engineIndex is Count-1, the highest engine, so the top piece sits on it.
		m_engineTop.transform.position = Engines[engineIndex].GetBoundsTopPosition();

		EngineTop.ChangeModel(item.TopModel);
	}

	public void StartCountdown()
	{
		ResourceManager.Instance.OnCountdown();
		SaveData.AddLaunchTimes(GameManager.CurrentPlanet.Origin);
		IngameUIManager.Instance.OnStartCountdown();
		AchievementManager.Instance.OnStartCountdown();
		GameManager.SetState(GameState.InCountdown);
		StartCoroutine(CountdownSequence());
	}

	/// <summary>
	/// One second of waiting, then smoke, shake, tower animation and thrust audio, then launch 1.25
	/// s later, 2.25 s in all.
	/// </summary>
	System.Collections.IEnumerator CountdownSequence()
	{
		yield return new WaitForSeconds(1);

		RocketEffects.Instance.SetCountdownSmoke(true);
		CameraFollow.Instance.Shake(0.15f, 0.985f, 3);
		RocketTower.Instance.OnIgnition();
		AudioManager.Instance.StartThrust();

		yield return new WaitForSeconds(1.25f);
		Launch();
	}

	public void Launch()
	{
		GameManager.SetState(GameState.Flying);
		RB.angularVelocity = new Vector3(0, 0, -0.012f);
		StartCoroutine(IgnitionSequence());
	}

	System.Collections.IEnumerator IgnitionSequence()
	{
		// Taps are blocked during the first half of ignition.
		UserInput.SetInput(false);
		RocketEffects.Instance.SetBasicFlame(true);

		EngineTop.OnLaunch();
		for (int i = 0; i < Engines.Count; i++)
		{
			Engines[i].OnLaunch();
		}

		bool started = false;
		{
			float timer = 0;

			// The tutorial hint is only spawned on Earth with fewer than 6 engines.
			if (Engines.Count < 6 && GameManager.CurrentPlanet.Origin == Planet.Type.Earth)
			{
				RocketEffects.Instance.InstantiateTutorialObj(Engines[0].GetBoundsTopPosition());
			}

			while (timer <= 1f)
			{
				CurrentThrust = IgnitionVariables.ThrustCurve.Evaluate(timer) * IgnitionVariables.ThrustMax;
				// The timer is normalized, so the whole ignition lasts ThrustTime seconds. With
				// ThrustTime 2, taps and the first engine start after about 1 s.
				timer += Time.deltaTime / IgnitionVariables.ThrustTime;

				if (timer >= 0.5f && !started)
				{
					started = true;
					UserInput.SetInput(true);
					Engine.StartSequence(0f);
				}

				// This stays true on every later frame, so the smoke stop is repeated until the
				// loop ends.
				if (timer >= 0.75f)
				{
					RocketEffects.Instance.SetCountdownSmoke(false);
				}

				yield return null;
			}
		}
	}

	/// <summary>
	/// Handles a timed tap: it adds the current engine's boost, freezes its scale so the indicator
	/// and achievements read the final value, then swaps engines.
	/// </summary>
	public void ThrustBoost()
	{
		RocketEffects.Instance.DeleteTutorial();

		CurrentThrust += Engine.BoostAmount;
		Engine.StopScale();
		SuccessIndicator.Instance.ShowCorrectIndicator(Engine.Scale);
		AchievementManager.Instance.OnEngineChanged( Engine.Scale );
		StartEngineChange();
		AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.changeThruster, 0.7f, 1f, false);
	}

	private void MissedBoost()
	{
		RocketEffects.Instance.DeleteTutorial();

		RB.isKinematic = true;

		// Hiding the bottom engine first makes the loop below skip it, so only the engines still
		// stacked explode.
		Engines[0].gameObject.SetActive(false);

		for (int i = 0; i < Engines.Count; i++)
		{
			if (Engines[i].isActiveAndEnabled == false)
				continue;
			Engines[i].Explode();
		}
		EngineTop.Explode();

		RocketEffects.Instance.SetBasicFlame(false);
		RocketEffects.Instance.RocketExplosion(transform.position);

		UserInput.SetInput(false);
		GameManager.SetState(GameState.GameOver);
		GameManager.Instance.GameOver(false);

		AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.rocketExplosionBig, 1f, 1f, false);
		AudioManager.Instance.StopThrust();

		AchievementManager.Instance.OnRocketExplosion();
		IngameUIManager.Instance.OnRocketExplosion();
	}

	void StartEngineChange()
	{
		StartCoroutine(EngineChange());
	}

	/// <summary>
	/// Uses up the bottom engine and hands control to the next one. With one engine or fewer left,
	/// the flight ends instead.
	/// </summary>
	System.Collections.IEnumerator EngineChange()
	{
		Engine previousEngine = Engine;

		if (Engines.Count <= 1)
		{
			GameOver();
		}
		else
		{
			float pauseTime = 0f;
			// Tiers are tested 3, then 2, then 1, and the first match wins. A scale that matches
			// none gives a pause of 0 and no particle.
			if (Engine.Scale < Constants.PerfectScale3)
			{
				RocketEffects.Instance.PlayPerfectParticle(RocketEffects.PerfectParticle.Perfect3);
				pauseTime = Constants.PerfectPauseTime3;
			}
			else if (Engine.Scale < Constants.PerfectScale2)
			{
				RocketEffects.Instance.PlayPerfectParticle(RocketEffects.PerfectParticle.Perfect2);
				pauseTime = Constants.PerfectPauseTime2;
			}
			else if (Engine.Scale < Constants.PerfectScale1)
			{
				RocketEffects.Instance.PlayPerfectParticle(RocketEffects.PerfectParticle.Perfect1);
				pauseTime = Constants.PerfectPauseTime1;
			}

			Engine.Use();

			// The used engine is removed by reference, so the one above it becomes Engines[0] and
			// is started after the tier's pause.
			Engines.Remove(previousEngine);
			Engine = Engines[0];
			EnginePiecesLeft--;
			Engine.StartSequence(pauseTime);
			yield return null;
		}

		// Reached on both paths; on the engine-swap path it runs one frame later.
		RocketEffects.Instance.SetBasicFlame(true);
	}

	/// <summary>
	/// Normal end of flight: gravity is switched on so the capsule falls, and FixedUpdate's
	/// GameOver branch handles the landing.
	/// </summary>
	void GameOver()
	{
		GameManager.SetState(GameState.GameOver);
		RB.useGravity = true;
		RocketEffects.Instance.StartTrailScale();
		RocketEffects.Instance.HideBasicFlame();
		EngineTop.Hide();
		EnvironmentManager.Instance.SetMarsLight();
		EnvironmentManager.Instance.SetExtraPlanets();
		HighscoreMarker.Instance.Initialize();
		AudioManager.Instance.StartCapsuleFallLoop();
		AudioManager.Instance.StartBeepLoop();
		AudioManager.Instance.FadeOutThrust();
		AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.endFlight, 1f, 1f, false);
		AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.endWaitTime, 1f, 1f, false);
		UserInput.SetInput(false);

		IngamePlanet.Instance.Place();
		IngamePlanet.Instance.SetPlanetAssets();
	}

	void FixedUpdate()
	{
		// m_peakHeight holds the peak whole-unit height reached. goingDown is true once the
		// rocket is below that peak.
		m_peakHeight = Mathf.Max(m_peakHeight, (int)transform.position.y);

		bool goingDown = m_peakHeight > transform.position.y;

		// Above a score of 13000, drag grows by 0.03 per second up to 1. Starting from 0 it
		// reaches 1 after about 33 s.
		if (GameManager.Instance.Score > 13000)
		{
			RB.drag += 0.03f * Time.deltaTime;
			RB.drag = Mathf.Clamp(RB.drag, 0, 1);
		}

		switch (GameManager.State)
		{
			case GameState.GameOver:

				if (Alive)
				{
					// Ground impact: without a parachute, the capsule explodes on reaching y <= 0.
					if (transform.position.y <= 0f)
					{
						RocketEffects.Instance.GenerateGenericExplosion(transform.position);
						AudioManager.Instance.StopCapsuleFallLoop();
						Alive = false;
					}
				}

				if (!m_ejectAudioPlayed && HasReachedParachuteAltitude)
				{
					// The pre-parachute sound plays once, below 130 units and only while falling
					// from the peak.
					if (transform.position.y < 130f && goingDown)
					{
						m_ejectAudioPlayed = true;
						AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.preParachute, 1f, 1f, false);
					}
				}

				if (HasReachedParachuteAltitude)
				{
					// Below 30 units the parachute opens. Alive goes false, which also blocks the
					// ground explosion above.
					if (transform.position.y < 30f && Alive)
					{
						RocketEffects.Instance.OpenParachute();
						HasParachuteOpened = true;
						Alive = false;
						AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.parachuteOpen, 1f, 1f, false);
						RocketEffects.Instance.StartTrailReverseScale();
					}
				}

				break;
			case GameState.Flying:
			default:
				if (transform.position.y > 30f)
				{
					HasReachedParachuteAltitude = true;
				}

				if (transform.position.y > 75f
					&& !m_hasGoneThroughClouds)
				{
					m_hasGoneThroughClouds = true;
					AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.goingThroughClouds, 1f, 1f, false);
				}

				// Thrust acts along the rocket's forward axis on every physics step in any state
				// except GameOver, including during the countdown.
				RB.AddForce(transform.forward.normalized * CurrentThrust * Constants.ForceModifier, ForceMode.Force);
				break;
		}
	}

	void Update()
	{
		// In debug highscore mode a tap is simulated once the engine scale drops under 0.03.
		if (Engine.Scale < 0.03f && GameManager.State == GameState.Flying)
		{
			if (m_debugHighscoreTestMode == true)
			{
				ThrustBoost();
			}
		}
	}

	/// <summary>
	/// Midpoint between the bottom engine and the highest engine.
	/// </summary>
	public Vector3 GetMiddlePosition()
	{
		int lastIndex = Engines.Count - 1;

		return (Engines[0].transform.position + Engines[lastIndex].transform.position) / 2f;
	}

	public void MoveToMars()
	{
		StartCoroutine(MarsSequence());
	}

	/// <summary>
	/// Moves the kinematic rocket to the planet's land node over 3 seconds, then opens the
	/// parachute.
	/// </summary>
	System.Collections.IEnumerator MarsSequence()
	{
		RB.isKinematic = true;
		RB.useGravity = false;

		Vector3 landPos = IngamePlanet.Instance.LandNode.position;
		var startPos = transform.position;

		float time = 0f;
		float moveTime = 3f;
		float xMultiplier = 1.003f;
		float xMul = xMultiplier;

		while (time <= 1f)
		{
			Vector3 pos = Vector3.Lerp(startPos, landPos, time);
			// startPos.x is scaled on every frame as well. Along with xMul easing from 1.003 to 1,
			// this bends the path sideways instead of a straight lerp.
			startPos.x *= xMul;
			pos.x *= xMul;
			transform.position = pos;
			xMul = Mathf.Lerp(xMultiplier, 1f, time);
			time += Time.deltaTime / moveTime;
			yield return null;
		}

		HasReachedMarsParachutePosition = true;
		RocketEffects.Instance.OpenParachute();
	}

	#endregion
}
