// Stand-in for the Heyzap ad SDK, written for this project from how src calls it; not Heyzap's code.
// No ad is ever shown: each call logs what it would show.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int flags)
        {
            HZInterstitialAd.Fetch(); // the SDK fetches interstitials by itself once started
            Debug.Log("Heyzap: started with publisher id " + publisherId + ", flags " + flags);
        }
    }

    public class HZBannerShowOptions
    {
        public string Position;
    }

    public static class HZBannerAd
    {
        public static bool BannerShowing { get; private set; }

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            BannerShowing = true;
            Debug.Log("Heyzap: would show a banner at the " + options.Position);
        }

        public static void Destroy()
        {
            if (BannerShowing)
                Debug.Log("Heyzap: banner removed");
            BannerShowing = false;
        }
    }

    public static class HZVideoAd
    {
        public static void Fetch()
        {
            Debug.Log("Heyzap: video ad fetched");
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        // True after Fetch until Show consumes it; a test may clear it to have no ad ready.
        public static bool Fetched;

        static AdDisplayListener listener;

        public static void Fetch()
        {
            Fetched = true;
            Debug.Log("Heyzap: rewarded video fetched");
        }

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

        public static void Show()
        {
            const string tag = "default";
            if (Fetched)
            {
                Fetched = false;
                Debug.Log("Heyzap: would show a rewarded video; it is watched to the end");
                Tell("show", tag);
                Tell("incentivized_result_complete", tag);
            }
            else
            {
                Debug.Log("Heyzap: no rewarded video fetched, nothing shown");
                Tell("incentivized_result_incomplete", tag);
            }
        }

        static void Tell(string state, string tag) => listener?.Invoke(state, tag);
    }

    public static class HZInterstitialAd
    {
        public static int InterstitialsShown { get; private set; }

        static bool fetched;

        public static void Fetch() => fetched = true;

        public static void Show()
        {
            if (!fetched)
            {
                Debug.Log("Heyzap: no interstitial fetched, nothing shown");
                return;
            }
            InterstitialsShown++;
            Debug.Log("Heyzap: would show an interstitial (" + InterstitialsShown + " so far)");
        }
    }
}
