/*
 * Activates the Android icon variant on Android and the iOS variant on every other platform,
 * editor included, after switching both off.
 */
using UnityEngine;

public class PlatformDependentIcon : MonoBehaviour
{
    public GameObject m_contentIOS;
    public GameObject m_contentAndroid;

    private void Start()
    {
        RuntimePlatform platform = Application.platform;
        m_contentAndroid.SetActive(false);
        m_contentIOS.SetActive(false);

        if (platform == RuntimePlatform.Android)
            m_contentAndroid.SetActive(true);
        else
            m_contentIOS.SetActive(true);
    }
}
