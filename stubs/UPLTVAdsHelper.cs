// Stand-in for the ad SDK helper (UPLTVAdsHelper): no ad network; each ad it is asked to show is recorded
// and logged.
using System.Collections.Generic;
using UnityEngine;

public class UPLTVAdsHelper
{
    static UPLTVAdsHelper _instance;

    public static UPLTVAdsHelper Instance
    {
        get { return _instance ?? (_instance = new UPLTVAdsHelper()); }
    }

    public readonly List<string> Shown = new List<string>();

    public void ShowBannerAds() { Show("banner"); }
    public void ShowInterstitialAds() { Show("interstitial"); }

    void Show(string kind)
    {
        Shown.Add(kind);
        Debug.Log("Ad: " + kind);
    }
}
