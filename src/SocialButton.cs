/*
 * Button handler that, by its configured type, opens the leaderboard UI or the achievements UI, or
 * starts sign-in and restarts the level.
 */
using System.Collections;
using UnityEngine;

public class SocialButton : MonoBehaviour
{
    public enum Type { Leaderboard, Achievements, Signin };
    public Type m_type;

    public void Open()
    {
        if (m_type == Type.Leaderboard)
            SocialManager.ShowLeaderboardUI();
        else if (m_type == Type.Achievements)
            SocialManager.ShowAchievementsUI();
        else if (m_type == Type.Signin)
        {
            SocialManager.Authenticate();
            StartCoroutine(SigninRestart());
        }
    }

    private IEnumerator SigninRestart()
    {
        // The restart waits only this fixed delay, not for authentication to finish.
        yield return new WaitForSeconds(0.2f);
        SceneHandler.RestartLevel();
    }
}
