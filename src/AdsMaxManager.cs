using System;
using UnityEngine;

/// <summary>
/// The ad calls of the menus and the boot, handed on to AdsManager.Instance.
/// </summary>
public static class AdsMaxManager
{
    public static Action OnInitAdsDone;

    public static string MaxBannerAdUnit => AdsManager.MaxBannerAdUnit;

    /// <summary>
    /// First launch: Initialize has counted this open as the first one.
    /// </summary>
    public static bool IsFirstLoad => AdsManager.Instance.CountOpenGame <= 1;

    public static bool IsShowAdsAfterLogin => !IAPManager.Instance.IsPurchasedRemoveAds;

    /// <summary>
    /// Set once AOAManager has shown an app-open ad.
    /// </summary>
    public static bool isShowOpenAd;

    public static event Action<bool> OnPrepareShowPopupIntersAds
    {
        add { AdsManager.OnPrepareShowLoopIntersAds += value; }
        remove { AdsManager.OnPrepareShowLoopIntersAds -= value; }
    }

    public static void InitializeRewardAds()
    {
        AdsManager.Instance.TryInitAndRequestAd();
    }

    public static bool IsRewardAdReady()
    {
        return AdsManager.Instance.IsRewardedAdReady();
    }

    public static void ShowRewardAd(Action<bool> onReward)
    {
        AdsManager.Instance.ShowRewarded(() => onReward?.Invoke(true));
    }

    public static void ShowInterAd()
    {
        AdsManager.Instance.ShowInterstitial(null, "inter_after_login");
    }

    public static void ShowAppOpenAdmob()
    {
        AdsManager.Instance.ShowAppOpen();
    }
}
