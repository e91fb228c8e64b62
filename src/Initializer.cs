using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Start-up scene: sets global flags, then opens the game scene that matches the saved planet.
/// </summary>
public class Initializer : MonoBehaviour
{

    public static bool GameLaunched;

    // Start is called before the first frame update
    private IEnumerator Start()
    {

        GameLaunched = true;

        Application.targetFrameRate = 60;

        // The key matches SaveCustomizationItem's "OwnsItem-" prefix, so the item named Default is
        // owned on every launch.
        PlayerPrefsX.SetBool("OwnsItem-Default", true);

        AdManager.InitializeHeyZap();

        // Set spinner to be active for tutorial.
        if (SaveData.IsFirstLaunchTime())
            PlayerPrefs.SetFloat("SpinnerTimeLeft", 0f);

        // Initialize the spinner time.
        SpinnerTimer.InitializeTime();


        // Scene indices follow the build settings order. Mars loads index 2 and every other planet
        // loads 1.
        yield return new WaitForSeconds(0.5f);

        if (SaveData.GetCurrentPlanet().Origin == Planet.Type.Mars)
        {
            SceneManager.LoadScene(2);
        }
        else
        {
            SceneManager.LoadScene(1);
        }
    }

}
