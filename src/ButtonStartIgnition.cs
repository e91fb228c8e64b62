/*
 * Starts both the rocket countdown and the on-screen countdown, then destroys its own object so it
 * cannot be pressed twice.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonStartIgnition : MonoBehaviour
{
    public void StartIgnition()
    {
        Launch();
    }

    private void Launch()
    {
        Rocket.Instance.StartCountdown();
        Countdown.Instance.StartCountdown();
        Destroy(gameObject);
    }
}
