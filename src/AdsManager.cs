/*
 * AdsManager is a persistent singleton that wraps the AppLovin MAX SDK for app-open, interstitial,
 * rewarded, banner and MREC ads. TryInitAndRequestAd waits for remote config, applies consent and
 * the SDK key, registers per-format callbacks and requests the first ads. Show methods store a
 * completion callback in a field, and a later SDK callback (hidden or reward) invokes it. Failed
 * interstitial and rewarded loads retry with capped exponential backoff. Revenue from all five
 * formats goes to Firebase and EventTracking. Pause timestamps and the last ad-close time decide
 * whether an app-open ad is shown when the game resumes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;

public partial class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake by the first instance; any later instance destroys its own GameObject, so
    /// this always points at the surviving one.
    /// </summary>
    public static AdsManager Instance;

    /// <summary>
    /// Each value is a distinct bit so formats can be combined, e.g. Banner | Rewarded gives 5.
    /// </summary>
    [Flags]
    public enum TypeAds
    {
        Banner = 1 << 0,
        Inters = 1 << 1,
        Rewarded = 1 << 2,
        Mrec = 1 << 3
    }

    [SerializeField] private TypeAds _typeAds;

    /// <summary>
    /// Holds the callback from the latest ShowRewarded/ShowInterstitial until the SDK reports the
    /// reward or the close; a second show before that replaces the first callback.
    /// </summary>
    private System.Action _callBackReward;
    private System.Action _callBackInters;
    /// <summary>
    /// Consecutive load failures; reset to zero on a successful load and used as the backoff
    /// exponent.
    /// </summary>
    private int _interstitialRetryAttempt;
    private int _bannerRetryAttempt;
    private int _rewardedRetryAttempt;
    /// <summary>
    /// Set whenever an app-open, interstitial or rewarded ad closes; resume logic requires more
    /// than 2000 ms to have passed since then.
    /// </summary>
    private DateTime _timeCloseAds;
    private DateTime _timeStartPause;
    private float _timeCloseIntersAds;
    /// <summary>
    /// True blocks IsCanShowAOA. It is set after a first-time ShowAOA or when an app-open ad
    /// closes, and cleared when the next app-open ad finishes loading.
    /// </summary>
    private bool _isCanShowAOAWhenBackToGame;
    private string _rewardPosition;

    private const string MaxSdkKey = "YOUR_MAX_SDK_KEY";

    private const string BannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
    private const string InterstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    private const string RewardedAdUnitId = "YOUR_REWARDED_AD_UNIT_ID";
    private const string MrecAdUnitId = "YOUR_MREC_AD_UNIT_ID";
    private const string AppOpenAdUnitID = "YOUR_APP_OPEN_AD_UNIT_ID";

    private Coroutine _coLoopIntersAds;

    /// <summary>
    /// Raised with true just before the loop interstitial is shown and with false after it
    /// completes.
    /// </summary>
    public static event Action<bool> OnPrepareShowLoopIntersAds;

    /// <summary>
    /// The getter defaults to 1 when nothing is stored, while Initialize reads with a default of 0
    /// and adds one, so the first Initialize also stores 1.
    /// </summary>
    public int CountOpenGame
    {
        get { return PlayerPrefs.GetInt(EventKey.CountOpenGame.ToString(), 1); }
        set { PlayerPrefs.SetInt(EventKey.CountOpenGame.ToString(), value); }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
    }

    /// <summary>
    /// The shared revenue handler is attached for all five formats, and OnAdHiddenEvent for
    /// app-open, interstitial and rewarded, so the close time and hidden event are recorded for all
    /// three.
    /// </summary>
    void Start()
    {
        _rewardPosition = "home_menu";
        MaxSdkCallbacks.AppOpen.OnAdRevenuePaidEvent += OnAdRevenuePaidEvent;
        MaxSdkCallbacks.Banner.OnAdRevenuePaidEvent += OnAdRevenuePaidEvent;
        MaxSdkCallbacks.Interstitial.OnAdRevenuePaidEvent += OnAdRevenuePaidEvent;
        MaxSdkCallbacks.Rewarded.OnAdRevenuePaidEvent += OnAdRevenuePaidEvent;
        MaxSdkCallbacks.MRec.OnAdRevenuePaidEvent += OnAdRevenuePaidEvent;

        MaxSdkCallbacks.AppOpen.OnAdHiddenEvent += OnAdHiddenEvent;
        MaxSdkCallbacks.Interstitial.OnAdHiddenEvent += OnAdHiddenEvent;
        MaxSdkCallbacks.Rewarded.OnAdHiddenEvent += OnAdHiddenEvent;
    }

    /// <summary>
    /// On resume an app-open ad is shown only if one is ready and not blocked, the pause lasted
    /// over 1800 ms, and the last ad closed over 2000 ms ago. Example: a 1.5 s pause shows nothing;
    /// a 5 s pause after an ad closed 10 s ago shows one.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            _timeStartPause = DateTime.Now;
        else if (IsCanShowAOA())
        {
            if ((DateTime.Now - _timeStartPause).TotalMilliseconds > 1800)
            {
                // Ticks are 100 ns units, so dividing by 10000 gives milliseconds. If no ad has
                // closed yet, _timeCloseAds is DateTime.MinValue and this check passes.
                if ((DateTime.Now.Ticks - _timeCloseAds.Ticks) / 10000 > 2000)
                {
                    ShowAOA(false);
                }
            }
        }
    }

    public bool IsCanShowAOA()
    {
        return MaxSdk.IsAppOpenAdReady(AppOpenAdUnitID) && !_isCanShowAOAWhenBackToGame;
    }

    /// <summary>
    /// Does not check readiness itself. With isFirstTime the block flag is set, so resume logic
    /// stays quiet until the next app-open load clears it.
    /// </summary>
    public void ShowAOA(bool isFirstTime)
    {
        MaxSdk.ShowAppOpenAd(AppOpenAdUnitID);
        if (isFirstTime)
        {
            _isCanShowAOAWhenBackToGame = true;
        }
    }

    /// <summary>
    /// Skips everything once GameplayController._IsLoadAdsSuccess is true; otherwise it repeats the
    /// full config and SDK initialization.
    /// </summary>
    private void ReInitAdSdk()
    {
        if (GameplayController._IsLoadAdsSuccess) return;
        TryInitAndRequestAd();
    }

    public void TryInitAndRequestAd()
    {
        // The SDK is configured only after remote config returns, because consent comes from
        // ConfigManager.IsEUUser. The success value is ignored, so init runs even when config
        // loading fails.
        ConfigManager.InitConfig((success) =>
        {
            MaxSdkCallbacks.OnSdkInitializedEvent += OnSdkInitialized;
            MaxSdk.SetHasUserConsent(ConfigManager.IsEUUser);
            MaxSdk.SetIsAgeRestrictedUser(false);
            MaxSdk.SetSdkKey(MaxSdkKey);

            // Initialize runs before MaxSdk.InitializeSdk, so the per-format handlers are attached
            // and the first loads are requested before SDK init is started.
            Initialize();
            MaxSdk.InitializeSdk();
        }, ConfigManager.LinkTestDevice);
    }
    
    /// <summary>
    /// Each call increments the stored open-game count once and then sets up every format. The
    /// app-open setup comes last.
    /// </summary>
    private void Initialize()
    {
        MaxSdk.SetSdkKey(MaxSdkKey);
        int countOpenGame = PlayerPrefs.GetInt(EventKey.CountOpenGame.ToString(), 0);
        PlayerPrefs.SetInt(EventKey.CountOpenGame.ToString(), countOpenGame + 1);
        InitializeInterstitialAds();
        InitializeRewardedAds();
        InitializeBannerAds();
        InitializeMRecAds();
        InitializeAppOpen();
    }

    /// <summary>
    /// The same parameter array is logged under two Firebase event names, and the revenue is also
    /// sent to EventTracking. Currency is fixed to USD whatever the network reports.
    /// </summary>
    private void OnAdRevenuePaidEvent(string adUnitId, MaxSdkBase.AdInfo impressionData)
    {
        double revenue = impressionData.Revenue;
        var impressionParameters = new[]
        {
            new Firebase.Analytics.Parameter("ad_platform", "AppLovin"),
            new Firebase.Analytics.Parameter("ad_source", impressionData.NetworkName),
            new Firebase.Analytics.Parameter("ad_unit_name", impressionData.AdUnitIdentifier),
            new Firebase.Analytics.Parameter("ad_format", impressionData.AdFormat),
            new Firebase.Analytics.Parameter("value", revenue),
            new Firebase.Analytics.Parameter("currency", "USD")
        };

        FirebaseAnalytics.LogEvent("ad_impression", impressionParameters);
        FirebaseAnalytics.LogEvent("Ad_v5", impressionParameters);

        EventTracking.LogRevenueEventApplovin(new Dictionary<string, object>()
        {
            { "AD_UNIT_ID", adUnitId },
            { "AD_FORMAT", impressionData.AdFormat },
            { "NETWORK_NAME", impressionData.NetworkName },
            { "VALUE", impressionData.Revenue },
            { "REVENUE_PRECISION", impressionData.RevenuePrecision },
        });
        
        Debug.Log("CheckAva OnAdRevenuePaidEvent: " + adUnitId);
    }

    private void InitializeAppOpen()
    {
        _isCanShowAOAWhenBackToGame = false;
        // A finished load lifts the block set by a close or by a first-time show, so resume can
        // show an app-open ad again.
        MaxSdkCallbacks.AppOpen.OnAdLoadedEvent += (s, info) =>
        {
            Debug.Log("CheckAva: Initialize_AOA is done");
            _isCanShowAOAWhenBackToGame = false;
        };
        // Runs alongside the shared OnAdHiddenEvent handler subscribed in Start. It blocks resume
        // display until the reload below succeeds.
        MaxSdkCallbacks.AppOpen.OnAdHiddenEvent += (adUnitId, adInfo) =>
        {
            _isCanShowAOAWhenBackToGame = true;
            MaxSdk.LoadAppOpenAd(AppOpenAdUnitID);
        };
        MaxSdk.LoadAppOpenAd(AppOpenAdUnitID);
    }

    /// <summary>
    /// Shared by app-open, interstitial and rewarded closes, yet the logged parameters are fixed to
    /// format Open and placement homepage. The timestamp feeds the 2000 ms check in
    /// OnApplicationPause.
    /// </summary>
    public void OnAdHiddenEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
    {
        Firebase.Analytics.Parameter[] hiddenParameters =
        {
            new Firebase.Analytics.Parameter("format", "Open"),
            new Firebase.Analytics.Parameter("placement", "homepage"),
            new Firebase.Analytics.Parameter("count_ad_open", CountOpenGame),
        };
        FirebaseAnalytics.LogEvent("ad_hidden_v5_openads", hiddenParameters);
        _timeCloseAds = DateTime.Now;
    }

    /// <summary>
    /// Unlike ShowAOA, this logs an opportunity event first and never sets the block flag.
    /// </summary>
    public void ShowAppOpen()
    {
        if (IsCanShowAOA())
        {
            Firebase.Analytics.Parameter[] openParameters =
            {
                new Firebase.Analytics.Parameter("format", "Open"),
                new Firebase.Analytics.Parameter("placement", ""),
                new Firebase.Analytics.Parameter("count_ad_open", CountOpenGame),
            };
            FirebaseAnalytics.LogEvent("ad_opportunity_v5_openads", openParameters);
            MaxSdk.ShowAppOpenAd(AppOpenAdUnitID);
        }
    }

    private void InitializeInterstitialAds()
    {
        MaxSdkCallbacks.Interstitial.OnAdLoadedEvent += InterstitialOnAdLoadedEvent;
        MaxSdkCallbacks.Interstitial.OnAdLoadFailedEvent += InterstitialOnAdLoadFailedEvent;
        MaxSdkCallbacks.Interstitial.OnAdDisplayedEvent += InterstitialOnAdDisplayedEvent;
        MaxSdkCallbacks.Interstitial.OnAdDisplayFailedEvent += InterstitialOnAdDisplayFailedEvent;
        MaxSdkCallbacks.Interstitial.OnAdClickedEvent += InterstitialOnAdClickedEvent;
        MaxSdkCallbacks.Interstitial.OnAdHiddenEvent += InterstitialOnAdHiddenEvent;

        LoadInterstitial();
    }

    public void LoadInterstitial()
    {
        MaxSdk.LoadInterstitial(InterstitialAdUnitId);
    }

    /// <summary>
    /// When no interstitial is ready, actionDone is invoked at once, synchronously, so the caller
    /// continues without waiting for an ad.
    /// </summary>
    public void ShowInterstitial(Action actionDone, string position, bool ignoreCapping = false)
    {
        if (MaxSdk.IsInterstitialReady(InterstitialAdUnitId))
        {
            _timeCloseIntersAds = Time.time + ConfigManager.TimeCloseIntersAds;
            _callBackInters = actionDone;
            MaxSdk.ShowInterstitial(InterstitialAdUnitId);
            EventTracking.LogAdsOpportunity("Interstitial");
        }
        else
        {
            actionDone?.Invoke();
        }
    }

    private void InterstitialOnAdLoadedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
    {
        _interstitialRetryAttempt = 0;
    }

    private void InterstitialOnAdLoadFailedEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo)
    {
        _interstitialRetryAttempt++;
        // Backoff in seconds: attempt 1 gives 2, attempt 2 gives 4, attempt 3 gives 8, and from
        // attempt 6 on it stays at 2^6 = 64.
        float retryDelay = Mathf.Pow(2, Mathf.Min(6, _interstitialRetryAttempt));
        EventTracking.SubmitFailTimeLoadAd("Interstitial");
        // Invoke looks up the method by name, so renaming LoadInterstitial would silently stop the
        // retries.
        Invoke("LoadInterstitial", retryDelay);
    }

    private void InterstitialOnAdDisplayedEvent(string adUnitID, MaxSdkBase.AdInfo adInfo)
    {
        // ad_impression is logged once, with the revenue, by OnAdRevenuePaidEvent.
    }

    private void InterstitialOnAdDisplayFailedEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo,
        MaxSdkBase.AdInfo adInfo)
    {
        // Requests a fresh interstitial so a later show has one ready.
        LoadInterstitial();
    }

    private void InterstitialOnAdClickedEvent(string adUnitID, MaxSdkBase.AdInfo adInfo)
    {
    }

    private void InterstitialOnAdHiddenEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
    {
        // A failure in the resume signal is swallowed so the stored callback, the reload and the
        // close timestamp below still run.
        try
        {
            GameSignal.ON_RESUME_GAME_PLAY.Dispatch();
        }
        catch
        {
            // ignored
        }

        _callBackInters?.Invoke();
        LoadInterstitial();
        _timeCloseAds = DateTime.Now;
    }

    private void InitializeRewardedAds()
    {
        MaxSdkCallbacks.Rewarded.OnAdLoadedEvent += RewardedOnAdLoadedEvent;
        MaxSdkCallbacks.Rewarded.OnAdLoadFailedEvent += RewardedOnAdLoadFailedEvent;
        MaxSdkCallbacks.Rewarded.OnAdDisplayFailedEvent += RewardedOnAdDisplayFailedEvent;
        MaxSdkCallbacks.Rewarded.OnAdDisplayedEvent += RewardedOnAdDisplayedEvent;
        MaxSdkCallbacks.Rewarded.OnAdClickedEvent += RewardedOnAdClickedEvent;
        MaxSdkCallbacks.Rewarded.OnAdHiddenEvent += RewardedOnAdHiddenEvent;
        MaxSdkCallbacks.Rewarded.OnAdReceivedRewardEvent += RewardedOnAdReceivedRewardEvent;

        LoadRewardedAd();
    }

    private void LoadRewardedAd()
    {
        MaxSdk.LoadRewardedAd(RewardedAdUnitId);
    }

    /// <summary>
    /// While offline, or when no ad is ready, only a log message is produced and actionDone is
    /// never called. It runs only from RewardedOnAdReceivedRewardEvent.
    /// </summary>
    public void ShowRewarded(Action actionDone, string position = "")
    {
        _rewardPosition = position;
        if (!CheckInternet())
        {
            ShowMessage("No Internet");
            return;
        }

        if (MaxSdk.IsRewardedAdReady(RewardedAdUnitId))
        {
            _timeCloseIntersAds = Time.time + ConfigManager.TimeCloseIntersAds;
            _callBackReward = actionDone;
            MaxSdk.ShowRewardedAd(RewardedAdUnitId);
            EventTracking.LogAdsOpportunity("Rewarded");
        }
        else
        {
            ShowMessage("Ads not ready!");
        }
    }

    private void RewardedOnAdLoadedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
    {
        _rewardedRetryAttempt = 0;
    }

    private void RewardedOnAdLoadFailedEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo)
    {
        _rewardedRetryAttempt++;
        float retryDelay = Mathf.Pow(2, Mathf.Min(6, _rewardedRetryAttempt));

        EventTracking.LogAdsError(adInfo: null, errorCode: 4);

        // Same 2, 4, 8 … 64 second backoff as interstitials, driven by _rewardedRetryAttempt.
        Invoke("LoadRewardedAd", retryDelay);
    }

    private void RewardedOnAdDisplayFailedEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo,
        MaxSdkBase.AdInfo adInfo)
    {
        LoadRewardedAd();
    }

    private void RewardedOnAdDisplayedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
    {
        // ad_impression is logged once, with the revenue, by OnAdRevenuePaidEvent.
    }

    private void RewardedOnAdClickedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
    {
    }

    /// <summary>
    /// Closing a rewarded ad does not run the reward callback; only the reward event does.
    /// </summary>
    private void RewardedOnAdHiddenEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
    {
        LoadRewardedAd();
        _timeCloseAds = DateTime.Now;
    }

    private void RewardedOnAdReceivedRewardEvent(string adUnitId, MaxSdkBase.Reward reward, MaxSdkBase.AdInfo adInfo)
    {
        _callBackReward?.Invoke();

        // Runs after the reward callback, so whatever that callback changed in game data is saved.
        GameDataManager.Instance.Save();
    }

    private void InitializeBannerAds()
    {
        // The banner is created at bottom centre and loaded, but it stays hidden until ShowBanner
        // is called.
        MaxSdk.CreateBanner(BannerAdUnitId, MaxSdkBase.AdViewPosition.BottomCenter);
        LoadBanner();
    }

    private void LoadBanner()
    {
        MaxSdk.LoadBanner(BannerAdUnitId);
    }

    public void ShowBanner()
    {
        MaxSdk.ShowBanner(BannerAdUnitId);
    }

    public void HideBanner()
    {
        MaxSdk.HideBanner(BannerAdUnitId);
    }

    private void BannerOnAdLoadedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
    {
    }

    private void BannerOnAdLoadFailedEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo)
    {
    }

    public void InitializeMRecAds()
    {
        // The MREC is created centred; ShowMRec and HideMRec toggle its visibility.
        MaxSdk.CreateMRec(MrecAdUnitId, MaxSdkBase.AdViewPosition.Centered);
    }

    public void OnMRecAdLoadedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
    {
    }

    public void OnMRecAdLoadFailedEvent(string adUnitId, MaxSdkBase.ErrorInfo error)
    {
    }

    public void OnMRecAdClickedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
    {
    }

    public void OnMRecAdRevenuePaidEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
    {
    }

    public void OnMRecAdExpandedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
    {
    }

    public void OnMRecAdCollapsedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
    {
    }

    public void ShowMRec()
    {
        MaxSdk.ShowMRec(MrecAdUnitId);
    }

    public void HideMRec()
    {
        MaxSdk.HideMRec(MrecAdUnitId);
    }

    public void ShowMessage(string msg)
    {
        Debug.Log(msg);
    }

    public bool CheckInternet()
    {
        // Only reports whether a network route exists, not whether the ad servers can actually be
        // reached.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public bool IsNoAds()
    {
        // Returns true only when the remote config value ConfigManager.AdsManager equals 0.
        return ConfigManager.AdsManager == 0;
    }

    public void RemoveAds()
    {
        CDebug.LogEvent("NoADS");
    }

    /// <summary>
    /// Any running loop is stopped first, so at most one loop coroutine runs at a time.
    /// </summary>
    public void StartLoopIntersAds()
    {
        if (_coLoopIntersAds != null)
            StopCoroutine(_coLoopIntersAds);
        _coLoopIntersAds = StartCoroutine(IE_LoopIntersAds());
    }

    public void StopLoopIntersAds()
    {
        if (_coLoopIntersAds != null)
            StopCoroutine(_coLoopIntersAds);
    }

    /// <summary>
    /// Each start shows at most one interstitial: wait the configured delay, wait for readiness,
    /// close popups, raise the event, show, then wait for completion.
    /// </summary>
    IEnumerator IE_LoopIntersAds()
    {
        // Real time is used, so the delay still elapses while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(ConfigManager.DelayShowLoopInters);

        yield return new WaitUntil(() => MaxSdk.IsInterstitialReady(InterstitialAdUnitId) == true);

        PopupManager.CloseAllPopup();
        OnPrepareShowLoopIntersAds?.Invoke(true);
        bool isComplete = false;
        // Readiness was just confirmed, so ShowInterstitial takes the show branch. isComplete is
        // then set when InterstitialOnAdHiddenEvent invokes the stored callback.
        ShowInterstitial(actionDone: () => isComplete = true, "Loop_Interstitial");
        yield return new WaitUntil(() => isComplete == true);
        OnPrepareShowLoopIntersAds?.Invoke(false);
    }
}
