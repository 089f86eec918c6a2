// Stands in for the interstitial ad SDK that AdsManager wraps: ads are not rebuilt, calls are only recorded.
using System.Collections.Generic;

public static class AdService
{
    public static List<string> Calls = new List<string>();

    public static void RequestInterstitial() { Calls.Add("RequestInterstitial"); }
    public static void ShowInterstitial(string placement) { Calls.Add("ShowInterstitial " + placement); }
}
