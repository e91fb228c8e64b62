/*
 * Turns a press into a rocket boost while flying, unless the pointer is over UI. InputEnabled is a
 * static flag that Rocket switches off and on during ignition and at game over.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UserInput : MonoBehaviour
{
	private Rocket m_rocket;

	public static bool InputEnabled { get; private set; }

	// Use this for initialization
	void Start ()
	{
		SetInput(true);
		// Needs the Rocket component on the same GameObject.
		m_rocket = GetComponent<Rocket>();
	}

	// Update is called once per frame
	void Update ()
	{
		if (InputManager.OnDown)
		{

			if (GameManager.State == GameState.Flying && InputEnabled && !EventSystem.current.IsPointerOverGameObject())
			{
				m_rocket.ThrustBoost();
			}
			else if (GameManager.State == GameState.GameOver && InputEnabled)
			{

			}
		}
	}

	public static void SetInput( bool enabled )
	{
		InputEnabled = enabled;
	}
}
