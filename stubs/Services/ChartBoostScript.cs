// Stand-in for the ChartBoost ad network: no ad is shown; each request is counted and printed.
using UnityEngine;

public static class ChartBoostScript
{
    public static int AdsRequested;

    public static void ShowAd()
    {
        AdsRequested++;
        Engine.Print("[ads] ChartBoost ad requested");
    }
}
