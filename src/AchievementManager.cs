using UnityEngine;
using System.Collections;

public class AchievementManager : SingletonBehaviour<AchievementManager>
{
  #region Private vars
  private float m_flyTimer;
  #endregion

  #region Private static vars
  /// <summary>
  /// Static, so streak counts are shared by all instances and outlive any one of them. This counter
  /// is a float but only ever counts whole peaks.
  /// </summary>
  private static float m_deliversInRow;
  private static int m_rocketExplosionsInRow;

  private static int m_initialEngineCount;
  #endregion

  #region MonoBehaviour
  private void Start()
  {
    // The engine count is read once here, so Fast Lifter checks the starting count and not the
    // count at the peak.
    m_initialEngineCount = Rocket.Instance.Engines.Count;
  }

  private void OnEnable()
  {
    // Subscribe while enabled and unsubscribe in OnDisable, so the static coin event never calls a
    // disabled or destroyed manager.
    ResourceManager.OnCoinAmountChanged += OnMoneyAmountChanged;
  }

  private void OnDisable()
  {
    ResourceManager.OnCoinAmountChanged -= OnMoneyAmountChanged;
  }
  #endregion

  #region Private functions
  private IEnumerator UpdateFlyTimer()
  {
    while (true)
    {
      m_flyTimer += Time.deltaTime;
      yield return null;
    }
  }
  #endregion

  #region Public functions
  
  #region Achievement check functions

  public void OnStartCountdown()
  {
    // Every call starts another timer loop. Two calls would make the timer advance twice per
    // frame, so call this once per flight.
    StartCoroutine(UpdateFlyTimer());
  }

  public void OnPeakAchieved()
  {
    ReportFastLifter();
    ReportPrecise();
    ReportDeliver();

    ReportDidIt();

    // A peak breaks the explosion streak, so Extreme Success needs five explosions with no peak
    // between them.
    m_rocketExplosionsInRow = 0;
  }

  public void OnRocketExplosion()
  {
    // The count is raised before reporting, so the fifth explosion itself completes the streak.
    m_rocketExplosionsInRow++;

    ReportDefenseTest();
    ReportExtremeSuccess();
  }

  public void OnCustomizationItemReceived(CustomizationItem item)
  {
    ReportStyleTest(item);
  }

  public void OnEngineChanged(float scale)
  {
    // A scale below 0.04 only triggers the check; Awesome Burn still needs one engine or fewer.
    if (scale < Constants.PerfectScale3)
      ReportAwesomeBurn();
  }

  private void OnMoneyAmountChanged(int amount)
  {
    ReportForMoney();
  }

  public void OnParachuteLand()
  {
    ReportTouchdown();
  }

  #endregion

  #endregion

  #region Private functions

  #region Reporting achievements

  // Fast Lifter: Reach the peak within the first 10 seconds, starting with at least 10 engines.
  private void ReportFastLifter()
  {
    // The timer runs from the start of the countdown, so the countdown is inside the 10 seconds.
    if (m_initialEngineCount >= 10 && m_flyTimer <= 10.0f)
      SocialManager.ReportProgress(AchievementId.FastLifter, 100);
  }

  // Precise: Score between 990m-1010m.
  private void ReportPrecise()
  {
    if (GameManager.Instance.Score >= 990 && GameManager.Instance.Score <= 1010)
      SocialManager.ReportProgress(AchievementId.Precise, 100);
  }

  // Defense Test: Score between 495m-505m when the rocket explodes.
  private void ReportDefenseTest()
  {
    if (GameManager.Instance.Score >= 495 && GameManager.Instance.Score <= 505)
      SocialManager.ReportProgress(AchievementId.DefenseTest, 100);
  }

  // Deliver: Achieve three peaks with at least 800m in a row.
  private void ReportDeliver()
  {
    if (GameManager.Instance.Score >= 800)
    {
      // For example, peaks of 850, 900 and 820 report on the third. A 700 peak resets the count,
      // but explosions do not.
      m_deliversInRow++;

      if (m_deliversInRow >= 3)
        SocialManager.ReportProgress(AchievementId.Deliver, 100);
    }
    else
    {
      m_deliversInRow = 0;
    }
  }

  // Style Test: Receive the Monkey customization.
  private void ReportStyleTest(CustomizationItem item)
  {
    if (item.Name == "Monkey")
      SocialManager.ReportProgress(AchievementId.StyleTest, 100);
  }

  // For Money: Have at least 1,000 coins.
  private void ReportForMoney()
  {
    if (ResourceManager.CurrentCoinAmount >= 1000)
      SocialManager.ReportProgress(AchievementId.ForMoney, 100);
  }

  // I Did It: Reach a peak.
  private void ReportDidIt()
  {
    SocialManager.ReportProgress(AchievementId.DidIt, 100);
  }

  // Awesome Burn: Use less than two engines.
  private void ReportAwesomeBurn()
  {
    if (Rocket.Instance.Engines.Count <= 1)
      SocialManager.ReportProgress(AchievementId.AwesomeBurn, 100);
  }

  // Extreme Success: Have five rocket explosions in a row.
  private void ReportExtremeSuccess()
  {
    if (m_rocketExplosionsInRow >= 5)
      SocialManager.ReportProgress(AchievementId.ExtremeSuccess, 100);
  }

  // Touchdown: Land with the parachute.
  private void ReportTouchdown()
  {
    SocialManager.ReportProgress(AchievementId.Touchdown, 100);
  }

  #endregion

  #endregion
}
