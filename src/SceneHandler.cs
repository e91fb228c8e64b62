using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneHandler : MonoBehaviour
{
    // Loading a special Scene with a loading screen.
    public static void LoadTutorial()
    {
        // Needs a prefab named LoadingScreen under a Resources folder, with a LoadingScreen
        // component on it.
        GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen") as GameObject);
        loadingScreen.GetComponent<LoadingScreen>().StartLoad("Tutorial");
    }

    // Restart level.
    public static void RestartLevel()
    {
        GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen") as GameObject);
        // Reloads the active scene by name, through the loading screen.
        loadingScreen.GetComponent<LoadingScreen>().StartLoad(SceneManager.GetActiveScene().name);
    }

    // Load a scene with a Loading Screen.
    public static void LoadSceneWithLoadingScreen(string scene, Action actionOnSceneChange = null)
    {
        GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen") as GameObject);
        loadingScreen.GetComponent<LoadingScreen>().StartLoad(scene, actionOnSceneChange);
    }

    public static void LoadScene(string scene)
    {
        // Loads directly, with no loading screen.
        SceneManager.LoadScene(scene);
    }

    // Delete all progress and start a new game.
    public static void WipeProgressAndRestart()
    {
        // Deletes every key, including no-ads and owned items. It then restarts through the Init
        // scene with every getter back at its default.
        PlayerPrefs.DeleteAll();
        LoadSceneWithLoadingScreen("Init");
    }
}
