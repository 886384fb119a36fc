/*
 * When enabled, it turns the tutorial flag off on non-iOS builds, saves game data and adds an
 * empty scene-change handler. When disabled, it hides the MAX banner and sets the scene-change
 * event to null.
 */
using Google.Play.Review;
using UnityEngine;

public class BannerAdsLoader : MonoBehaviour
{
    private void OnEnable()
    {
        if (!IAPManager.Instance._isIosVersion)
        {
            GameDataManager.Instance.WatchTutorial_on_off = false;
        }
        GameDataManager.Instance.Save();
        SceneManager.OnChangeScene += () =>
        {
        };
    }

    private void OnDisable()
    {
        MaxSdk.HideBanner(AdsMaxManager.MaxBannerAdUnit);

        SceneManager.OnChangeScene = null;
    }

}
