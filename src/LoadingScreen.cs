/*
 * Fades a full-screen image to black, runs an optional callback, loads the named scene, then fades
 * back out and destroys itself. DontDestroyOnLoad keeps the object alive through the scene load,
 * so the fade-out can finish.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class LoadingScreen : MonoBehaviour
{
    public float m_fadeTime;
    public Image m_image;
    private string m_scene;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void StartLoad(string scene, Action actionOnSceneChange = null)
    {
        m_scene = scene;
        StartCoroutine(ColorChangeSequence(actionOnSceneChange));
    }

    IEnumerator ColorChangeSequence(Action actionOnSceneChange)
    {
        float time = 0;

        Color endColor = Color.black;
        endColor.a = 1;

        Color imgColor = m_image.color;

        while (time < 1)
        {
            imgColor.a = Mathf.Lerp(0, 1, time);
            m_image.color = imgColor;
            // Each fade lasts m_fadeTime seconds; for example, 0.5 adds 2 per second to time.
            // Alpha is forced to 1 after the loop because the last lerp stays below it.
            time += Time.deltaTime / m_fadeTime;
            yield return null;
        }
        m_image.color = endColor;

        if (actionOnSceneChange != null)
        {
            actionOnSceneChange();
        }
        SceneHandler.LoadScene(m_scene);

        time = 0;
        while (time < 1)
        {
            imgColor.a = Mathf.Lerp(1, 0, time);
            m_image.color = imgColor;
            time += Time.deltaTime / m_fadeTime;
            yield return null;
        }
        Destroy(gameObject);
    }
}
