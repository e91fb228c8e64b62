/*
 * Outside the Windows editor, requests promo content for players who don't own no-ads, then
 * fetches a rewarded video ad.
 */
using UnityEngine;

public class InitializerIngame : MonoBehaviour
{
    private void Start()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor) { return; }

        if (!SaveData.OwnsNoAds())
        {
            KetchappPromo.RequestKetchappPromo();
            KetchappPromo.FetchKetchappSquare();
        }

        AdManager.FetchRewardedVideo();
    }
}
