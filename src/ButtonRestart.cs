/*
 * Loads the scene named "Menu" when Restart is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonRestart : MonoBehaviour
{
    public void Restart()
    {
        SceneManager.LoadScene("Menu");
    }
}
