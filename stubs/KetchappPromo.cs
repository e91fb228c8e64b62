// Stand-in for the promo-square SDK that src calls as KetchappPromo, written for this project from
// how src calls it; not the vendor's code. Nothing is shown: each call logs what it would do.
using UnityEngine;

public static class KetchappPromo
{
    public static bool SquareShowing { get; private set; }

    public static void RequestKetchappPromo()
    {
        Debug.Log("KetchappPromo: promo requested");
    }

    public static void FetchKetchappSquare()
    {
        Debug.Log("KetchappPromo: square fetched");
    }

    public static void ShowKetchappSquare(float left, float top)
    {
        SquareShowing = true;
        Debug.Log("KetchappPromo: would show the square at left " + left + ", top " + top);
    }

    public static void RemoveKetchappSquare()
    {
        if (SquareShowing)
            Debug.Log("KetchappPromo: square removed");
        SquareShowing = false;
    }
}
