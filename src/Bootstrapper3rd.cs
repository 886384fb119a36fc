/*
 * Sets up third-party services in two startup steps that Unity runs in order. CreateManagers runs
 * after assemblies load and builds one persistent object that holds every manager, whose Awake
 * sets their Instance fields. Execute runs before the first scene loads and initializes those
 * managers through their instances. It also makes taps play a selection sound after the first one,
 * and it registers the work done once ads finish initializing: the tutorial flag is cleared on
 * non-iOS builds, data is saved, and, if ads may show after login, an app open ad or a first
 * interstitial is tried.
 */
using DG.Tweening;
using Lean.Touch;
using UnityEngine;

public static class Bootstrapper3rd
{
    /// <summary>
    /// Creates the managers that Execute and the ads read, on one object that lives across scenes.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterAssembliesLoaded)]
    public static void CreateManagers()
    {
        GameObject managers = new GameObject("Managers");
        Object.DontDestroyOnLoad(managers);
        managers.AddComponent<RemoteConfigControl>();
        managers.AddComponent<FirebaseManager>();
        managers.AddComponent<IAPManager>();
        managers.AddComponent<GameDataManager>();
        managers.AddComponent<ReviewManagerr>();
        managers.AddComponent<AudioController>();
        managers.AddComponent<AnalyticsNotificationManager>();
        managers.AddComponent<FacebookManager>();
        managers.AddComponent<AdsManager>();
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void Execute()
    {
        // Init fills its fields from PlayerPrefs at once, so open_ad_on_off below has a value even
        // if the remote fetch has not finished.
        RemoteConfigControl.Instance.Init();
        AdsMaxManager.InitializeRewardAds();
        ReviewManagerr.Instance.Init();
        FirebaseManager.Instance.Init();
        // Starting false makes the first tap silent; the handler then sets the flag to true, so
        // every later tap plays the sound.
        LeanTouch.PlaySound = false;

        LeanTouch.OnFingerTap += (finger) =>
        {
            if (LeanTouch.PlaySound)
            {
                AudioController.PlayOneShot(AudioController.Sound.sound_sfx_selection);
            }

            LeanTouch.PlaySound = true;
        };

        AdsMaxManager.OnInitAdsDone += () =>
        {
            if (!IAPManager.Instance._isIosVersion)
            {
                GameDataManager.Instance.WatchTutorial_on_off = false;
            }
            GameDataManager.Instance.Save();
            if (AdsMaxManager.IsShowAdsAfterLogin)
            {
                AOAManager.TryShowAOA();
                // The open ad is used only when remote config enables it and none has been shown
                // yet; otherwise only a first load gets an interstitial.
                if ((RemoteConfigControl.Instance.open_ad_on_off && !AdsMaxManager.isShowOpenAd))
                {
                    AdsMaxManager.ShowAppOpenAdmob();
                }
                else
                {
                    if (AdsMaxManager.IsFirstLoad)
                    {
                        // With integer arguments Random.Range excludes its upper bound, so this
                        // delay is always 1 second.
                        DOVirtual.DelayedCall(Random.Range(1, 2), delegate
                        {
                            AdsMaxManager.ShowInterAd();
                        });

                    }
                }
            }


        };
    }

}
