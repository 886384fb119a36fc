using UnityEngine;

/// <summary>
/// The SDK start-up half of AdsManager and the unit ids AdsMaxManager hands on.
/// </summary>
public partial class AdsManager : MonoBehaviour
{
    public const string MaxBannerAdUnit = BannerAdUnitId;

    public bool IsRewardedAdReady()
    {
        return MaxSdk.IsRewardedAdReady(RewardedAdUnitId);
    }

    /// <summary>
    /// Runs once MAX has started: the ads count as loaded and the game hears OnInitAdsDone.
    /// </summary>
    private void OnSdkInitialized(MaxSdkBase.SdkConfiguration sdkConfiguration)
    {
        GameplayController._IsLoadAdsSuccess = true;
        AdsMaxManager.OnInitAdsDone?.Invoke();
    }
}
