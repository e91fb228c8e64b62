/*
 * Wraps the Heyzap ad SDK in static calls and keeps static counters that limit how often
 * interstitials, the rewarded-video offer and a promo square appear. InitializeHeyZap must run
 * first: it starts the SDK and registers OnRewardedAdDisplay, which turns the SDK's rewarded
 * result strings into the OnRewardedAdSuccess or OnRewardedAdFailed actions. A completed rewarded
 * video also resets the interstitial and rewarded-offer counters, so both intervals start over.
 */
using UnityEngine;
using System;

public class AdManager
{
    #region Public vars

    /// <summary>
    /// These are invoked from OnRewardedAdDisplay, and RemoveCallbacks sets both to null, which
    /// drops every subscribed handler at once.
    /// </summary>
    public static Action OnRewardedAdSuccess;
    public static Action OnRewardedAdFailed;
    public static int InterstitialTimes = 0;
    public static int RewardAdTimes = 0;
    public static int KetchappSquareTimes = 0;

    #endregion
    
    #region Private variables

    static Heyzap.HZIncentivizedAd.AdDisplayListener rewardedAdListener;
    static string HeyzapPublisherId = "HEYZAP_PUBLISHER_ID";

    #endregion

    #region Public Functions
    public static void InitializeHeyZap()
    {
        Heyzap.HeyzapAds.Start(HeyzapPublisherId, Heyzap.HeyzapAds.FLAG_NO_OPTIONS);

        // Rewarded results reach OnRewardedAdSuccess / OnRewardedAdFailed through this listener.
        rewardedAdListener = OnRewardedAdDisplay;
        Heyzap.HZIncentivizedAd.SetDisplayListener(rewardedAdListener);
    }

    public static void RemoveCallbacks()
    {
        OnRewardedAdSuccess = null;
        OnRewardedAdFailed = null;
    }

    public static void HideAllAds()
    {
        Heyzap.HZBannerAd.Destroy();
    }

    public static void ShowBannerAd()
    {
        Heyzap.HZBannerAd.ShowWithOptions(new Heyzap.HZBannerShowOptions
        {
            Position = "bottom"
        });
    }

    public static void TestHeyzap()
    {
    }

    /*******************************/
    /* INTERSTITIAL ADS FUNCTIONS *************/
    /*******************************/

    public static void ShowInterstitial()
    {
        // Shows on every InterstitialInterval-th call; a completed rewarded ad restarts the count.
        if (InterstitialTimes >= Constants.InterstitialInterval - 1)
        {
            Heyzap.HZInterstitialAd.Show();
            InterstitialTimes = 0;
        }
        else
        {
            InterstitialTimes++;
        }
    }

    /*******************************/
    /* VIDEO ADS FUNCTIONS *************/
    /*******************************/

    public static void FetchVideo()
    {
        Heyzap.HZVideoAd.Fetch();
    }

    public static void FetchRewardedVideo()
    {
        Heyzap.HZIncentivizedAd.Fetch();
    }

    public static void ShowVideo()
    {
    }

    public static void ShowRewardedVideo()
    {
        Heyzap.HZIncentivizedAd.Show();
    }

    public static bool ShouldShowRewardedVideoOption()
    {
        // With RewardAdInterval of 3, the calls return false, false, false and then true, so the
        // option appears on every fourth call.
        if (RewardAdTimes >= Constants.RewardAdInterval)
        {
            RewardAdTimes = 0;
            return true;
        }
        else
        {
            RewardAdTimes++;
            return false;
        }
    }

    public static void ShowKetchappSquare()
    {
        // These early returns leave the counter unchanged, so skipped calls do not count toward
        // the interval.
        if (Application.platform == RuntimePlatform.Android) return;
        if (Screen.currentResolution.width <= 641) return;

        if (KetchappSquareTimes >= Constants.TelbetorSquareInterval)
        {
            Debug.Log("Should show ketchapp square...");
            float squareWidth = 120;
            if (Screen.currentResolution.width > 1000)
                squareWidth = 250;
            // Screen width is an int, so width / 2 is integer division; at 1080 wide the square is
            // 250 and left is 540 - 250 = 290, and a 1920 height gives top 1920 / 2 / 4 = 240.
            float positionLeft = ((Screen.currentResolution.width / 2) - squareWidth);
            float positionTop = (((Screen.currentResolution.height / 2) / 4));
            KetchappPromo.ShowKetchappSquare(positionLeft, positionTop);
            KetchappSquareTimes = 0;
        }
        else
        {
            KetchappSquareTimes++;
        }
    }
    #endregion

    #region Private Functions

    private static void OnRewardedAdDisplay(string adState, string adTag)
    {
        // The two states are checked as exact strings, and any other state the listener receives
        // triggers neither action.
        if (adState.Equals("incentivized_result_complete"))
        {
            // The user has watched the entire video and should be given a reward.
            if (OnRewardedAdSuccess != null)
                OnRewardedAdSuccess();
            InterstitialTimes = 0;
            RewardAdTimes = 0;
        }

        if (adState.Equals("incentivized_result_incomplete"))
        {
            // The user did not watch the entire video and should not be given a reward.
            if (OnRewardedAdFailed != null)
                OnRewardedAdFailed();
        }
    }

    #endregion
}
