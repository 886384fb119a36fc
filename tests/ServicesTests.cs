/*
 * Checks boot-time services and the ad flow against test doubles for remote config, the ad SDK,
 * analytics and Facebook. Boot starts the services, and RunUntil waits for async steps such as the
 * config fetch or Firebase init. Results are read from logged analytics events, log lines,
 * PlayerPrefs and SDK flags. Switches such as MaxSdk.NoFill, MaxSdk.ClosedEarly,
 * Application.platform and internet reachability are set before or between calls to steer each
 * path. StartAds brings the ads past their boot sequence and clears analytics, so later counts
 * start from zero.
 */
using System.Linq;
using System.Threading;
using Facebook.Unity;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using Lean.Touch;
using UnityEngine;
using Xunit;

/// <summary>
/// Boot, remote config, ads, analytics, Firebase and Facebook.
/// </summary>
public class ServicesTests : GameTest
{
    /// <summary>
    /// Counts the revenue events whose ad_format is APPOPEN, which is how the tests tell app-open
    /// ads apart from the others.
    /// </summary>
    private static int AppOpenShows() => Events("Ad_v5").Count(e => "APPOPEN".Equals(e.Parameters["ad_format"]));

    [Fact]
    public void BootStartsServicesTapsSoundAfterTheFirstAndShowsTheOpeningAds()
    {
        RemoteConfigServer.Values["IsEUUser"] = "true";
        Boot();
        AudioSource audio = AudioController.Instance.GetComponent<AudioSource>();
        // The first tap makes no sound and the second plays exactly one selection clip.
        LeanTouch.SimulateTap();
        Assert.Empty(audio.oneShots);
        LeanTouch.SimulateTap();
        Assert.Equal("sound_sfx_selection", audio.oneShots.Single().name);

        RunUntil(() => GameplayController._IsLoadAdsSuccess && FirebaseManager.Instance.isInitialized);
        // The ads start on the fetched values.
        Assert.True(Logged("consent=True ageRestricted=False"));
        // One more frame lets the app-open ad show and close. On a first launch this also resets
        // the tutorial flag to 0.
        EngineHost.Step();
        Assert.True(FB.IsInitialized);
        Assert.Equal(0, PlayerPrefs.GetInt("WatchTutorial_on_off"));
        Assert.True(AdsMaxManager.isShowOpenAd);
        Assert.Single(Events("ad_hidden_v5_openads"));
        // First launch: the interstitial follows one second later.
        EngineHost.Run(0.9f);
        Assert.Empty(Events("ad_opportunity"));
        EngineHost.Run(0.2f);
        Assert.Equal("Interstitial", Events("ad_opportunity").Single().Parameters["ad_format"]);
    }

    [Fact]
    public void BootOnALaterLaunchOnIosKeepsTheTutorialFlagAndShowsNoInterstitial()
    {
        // An open count of 3 marks a later launch, and the iPhone platform takes the iOS path. The
        // tutorial flag stays 1, no interstitial comes within 2 s, and with no EU value set
        // consent goes in as False.
        PlayerPrefs.SetInt(EventKey.CountOpenGame.ToString(), 3);
        Application.platform = RuntimePlatform.IPhonePlayer;
        Boot();
        RunUntil(() => GameplayController._IsLoadAdsSuccess);
        EngineHost.Run(2f);
        Assert.Equal(1, PlayerPrefs.GetInt("WatchTutorial_on_off"));
        Assert.Empty(Events("ad_opportunity"));
        Assert.True(Logged("consent=False ageRestricted=False"));
    }

    [Fact]
    public void RemoteConfigFetchActivatesCopiesAndCachesTheServerValues()
    {
        // The server's string "25" must end up as the integer 25 both in the live field and in
        // PlayerPrefs.
        RemoteConfigServer.Values["inter_ad_loop_time"] = "25";
        bool fetched = false;
        RemoteConfigControl.OnFetchDone += () => fetched = true;
        Boot();
        RunUntil(() => fetched);
        Assert.Equal(25, RemoteConfigControl.Instance.inter_ad_loop_time);
        Assert.Equal(25, PlayerPrefs.GetInt("inter_ad_loop_time"));
    }

    [Fact]
    public void RemoteConfigFailedFetchKeepsTheCachedValuesAndLogsTheReason()
    {
        // The value cached from an earlier run is loaded, and after the failed fetch it is still
        // the one in use.
        PlayerPrefs.SetInt("inter_ad_loop_time", 7);
        Boot();
        RunUntil(() => Logged("RemoteConfigHelper Fetch failed for unknown reason"));
        Assert.Equal(7, RemoteConfigControl.Instance.inter_ad_loop_time);
        // The ads start all the same.
        RunUntil(() => GameplayController._IsLoadAdsSuccess);
    }

    /// <summary>
    /// Boots, waits for the ads, runs past the first-launch interstitial (due at 1 s), then clears
    /// the logged analytics so each test counts only its own events.
    /// </summary>
    private void StartAds()
    {
        Boot();
        RunUntil(() => GameplayController._IsLoadAdsSuccess);
        EngineHost.Run(1.2f);
        FirebaseAnalytics.Reset();
    }

    [Fact]
    public void InterstitialWhenReadyShowsResumesCallsBackAndReloads()
    {
        StartAds();
        int resumed = 0;
        bool done = false;
        GameSignal.ON_RESUME_GAME_PLAY.Dispatched += () => resumed++;
        // When the ad is ready, the callback runs and resume is dispatched once within a frame,
        // and a new interstitial is loaded right after.
        AdsManager.Instance.ShowInterstitial(() => done = true, "test");
        EngineHost.Step();
        Assert.True(done);
        Assert.Equal(1, resumed);
        Assert.Single(Events("ad_opportunity"));
        Assert.True(MaxSdk.IsInterstitialReady("YOUR_INTERSTITIAL_AD_UNIT_ID"));

        // Not ready: the callback runs at once and nothing shows.
        MaxSdk.NoFill = true;
        // This call uses up the ad loaded before NoFill was set. With no fill the reload fails, so
        // the next call finds nothing ready.
        AdsManager.Instance.ShowInterstitial(null, "test");
        done = false;
        AdsManager.Instance.ShowInterstitial(() => done = true, "test");
        Assert.True(done);
        Assert.Equal(2, Events("ad_opportunity").Length);
    }

    [Fact]
    public void FailedInterstitialLoadsRetryWithDoublingDelaysCappedAt64Seconds()
    {
        StartAds();
        MaxSdk.NoFill = true;
        AdsManager.Instance.ShowInterstitial(null, "test");
        EngineHost.Step();
        // Each retry waits twice as long as the one before, up to a cap of 64 s, so retries fall
        // at 2, 6, 14, 30, 62, 126 and 190 s after the first failure. now tracks elapsed time, so
        // each pair of Run calls stops 0.1 s before and 0.1 s after a due time. At 1.9 s there is
        // one failure and at 2.1 s there are two.
        float[] retries = { 2, 4, 8, 16, 32, 64, 64 };
        float now = 0, due = 0;
        Assert.Single(Events("ad_load_fail"));
        for (int i = 0; i < retries.Length; i++)
        {
            due += retries[i];
            EngineHost.Run(due - 0.1f - now, 0.05f);
            Assert.Equal(i + 1, Events("ad_load_fail").Length);
            EngineHost.Run(0.2f, 0.05f);
            now = due + 0.1f;
            Assert.Equal(i + 2, Events("ad_load_fail").Length);
        }
    }

    [Fact]
    public void RewardedNeedsAConnectionAndAReadyAdAndRewardsOnlyThroughTheRewardEvent()
    {
        StartAds();
        int rewards = 0;
        // With no connection, nothing is shown and no reward is given.
        Application.internetReachability = NetworkReachability.NotReachable;
        AdsManager.Instance.ShowRewarded(() => rewards++);
        Assert.True(Logged("No Internet"));
        Assert.Equal(0, rewards);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        PlayerPrefs.DeleteKey("WatchTutorial_on_off");
        // A completed ad grants exactly one reward, logs an impression, writes the tutorial flag
        // and loads the next rewarded ad.
        AdsManager.Instance.ShowRewarded(() => rewards++);
        EngineHost.Step();
        Assert.Equal(1, rewards);
        Assert.Single(Events("ad_impression"));
        Assert.True(PlayerPrefs.HasKey("WatchTutorial_on_off"));
        Assert.True(AdsMaxManager.IsRewardAdReady());

        // Closed before the reward: nothing is granted, and the next ad loads.
        MaxSdk.ClosedEarly = true;
        AdsManager.Instance.ShowRewarded(() => rewards++);
        EngineHost.Step();
        Assert.Equal(1, rewards);
        Assert.True(AdsMaxManager.IsRewardAdReady());

        // Under NoFill the first show still uses the ad already loaded, raising rewards to 2. Its
        // reload fails, so the second show logs "Ads not ready!".
        MaxSdk.NoFill = true;
        MaxSdk.ClosedEarly = false;
        AdsManager.Instance.ShowRewarded(() => rewards++);
        EngineHost.Step();
        AdsManager.Instance.ShowRewarded(() => rewards++);
        Assert.True(Logged("Ads not ready!"));
        Assert.Equal(2, rewards);
    }

    [Fact]
    public void BannerAndMrecShowAndHideAndTheBannerLoaderHidesItOnDisable()
    {
        Play();
        AdsManager.Instance.ShowBanner();
        AdsManager.Instance.ShowMRec();
        Assert.True(MaxSdk.IsBannerShowing(AdsMaxManager.MaxBannerAdUnit));
        Assert.True(MaxSdk.IsMRecShowing("YOUR_MREC_AD_UNIT_ID"));
        AdsManager.Instance.HideMRec();
        Assert.False(MaxSdk.IsMRecShowing("YOUR_MREC_AD_UNIT_ID"));

        GameObject banner = GameObject.Find("Canvas/Banner");
        Assert.NotNull(SceneManager.OnChangeScene);
        banner.SetActive(false);
        Assert.False(MaxSdk.IsBannerShowing(AdsMaxManager.MaxBannerAdUnit));
        Assert.Null(SceneManager.OnChangeScene);
        PlayerPrefs.SetInt("WatchTutorial_on_off", 1);
        banner.SetActive(true);
        Assert.Equal(0, PlayerPrefs.GetInt("WatchTutorial_on_off"));
    }

    /// <summary>
    /// After boot exactly one app-open ad has shown and another is ready. A pause with no time away
    /// shows nothing new.
    /// </summary>
    [Fact]
    public void AppOpenAdShowsOnReturnOnlyAfterALongEnoughAbsence()
    {
        Boot();
        RunUntil(() => GameplayController._IsLoadAdsSuccess);
        EngineHost.Step();
        // The boot's app-open ad has closed, and the game has loaded the next one.
        Assert.Equal(1, AppOpenShows());
        Assert.True(AdsManager.Instance.IsCanShowAOA());
        EngineHost.ApplicationPause(true);
        EngineHost.ApplicationPause(false);

        // Away long enough, but within 2 s after an interstitial closed.
        AdsManager.Instance.ShowInterstitial(null, "test");
        EngineHost.Step();
        EngineHost.ApplicationPause(true);
        // The absence is real time, so the thread sleeps rather than running frames. 1.9 s is long
        // enough on its own, but coming right after an interstitial closed, it shows nothing.
        Thread.Sleep(1900);
        EngineHost.ApplicationPause(false);
        Assert.Equal(1, AppOpenShows());

        // The same 1.9 s absence with no interstitial before it shows the second app-open ad.
        EngineHost.ApplicationPause(true);
        Thread.Sleep(1900);
        EngineHost.ApplicationPause(false);
        Assert.Equal(2, AppOpenShows());
        EngineHost.Step();
        AdsManager.Instance.ShowAppOpen();
        Assert.Single(Events("ad_opportunity_v5_openads"));
    }

    [Fact]
    public void AdEventsLogImpressionRevenueAndHide()
    {
        // One interstitial logs a revenue event of 0.001 USD, one impression, a revenue event with
        // format INTER and one hidden event.
        StartAds();
        AdsManager.Instance.ShowInterstitial(null, "test");
        EngineHost.Step();
        LoggedEvent revenue = Events("Ad_v5").Single();
        Assert.Equal(0.001, revenue.Parameters["value"]);
        Assert.Equal("USD", revenue.Parameters["currency"]);
        Assert.Single(Events("ad_impression"));
        Assert.Equal("INTER", Events("ad_revenue_applovin").Single().Parameters["AD_FORMAT"]);
        Assert.Single(Events("ad_hidden_v5_openads"));
    }

    [Fact]
    public void LoopInterstitialShowsAfterItsDelayWithTheNoticeThenARewardedAd()
    {
        Play();
        FirebaseAnalytics.Reset();
        // With a loop time of 2 s, nothing happens at 1.9 s. By 2.1 s the notice has been
        // announced (true) and then hidden (false), the open popup is closed, and one interstitial
        // has been offered with the warning text showing.
        RemoteConfigControl.Instance.inter_ad_loop_time = 2;
        bool[] calls = new bool[0];
        AdsMaxManager.OnPrepareShowPopupIntersAds += b => calls = calls.Append(b).ToArray();
        PopupManager.Instance.ActivePopupContinue();
        AdsManager.Instance.StartLoopIntersAds();
        EngineHost.Run(1.9f);
        Assert.Empty(calls);
        EngineHost.Run(0.2f);
        Assert.Equal(new[] { true, false }, calls);
        Assert.Null(PopupManager.Instance.activePopup);
        Assert.Single(Events("ad_opportunity"));
        Assert.StartsWith("A problem", Find<TMPro.TextMeshProUGUI>("Canvas/AdsWarning/Content").text);
        // One second later level loading is unblocked, and a second after that a rewarded ad is
        // offered.
        EngineHost.Run(1f);
        Assert.True(SceneManager.isLoadLevel);
        EngineHost.Run(1f);
        Assert.Equal("Rewarded", Events("ad_opportunity")[1].Parameters["ad_format"]);
    }

    [Fact]
    public void LoopNoticeWithoutARewardedAdUnblocksLoadingAndSlidesOut()
    {
        Play();
        // Shows the only ready rewarded ad so none is left for the notice to follow up with.
        RemoteConfigControl.Instance.inter_ad_loop_time = 0;
        MaxSdk.NoFill = true;
        AdsMaxManager.ShowRewardAd(null);
        AdsManager.Instance.StartLoopIntersAds();
        EngineHost.Run(1.5f);
        // Level loading is blocked again by hand, so the next check proves the notice unblocks it
        // and its object is gone (inactive) once it has slid out.
        SceneManager.isLoadLevel = false;
        EngineHost.Run(2f);
        Assert.True(SceneManager.isLoadLevel);
        Assert.Null(GameObject.Find("Canvas/AdsWarning"));

        // The hidden notice shows again for the next loop ad.
        MaxSdk.NoFill = false;
        MaxSdk.LoadInterstitial("YOUR_INTERSTITIAL_AD_UNIT_ID");
        AdsManager.Instance.StartLoopIntersAds();
        EngineHost.Run(0.1f);
        Assert.NotNull(GameObject.Find("Canvas/AdsWarning"));

        // A stopped loop shows nothing.
        RemoteConfigControl.Instance.inter_ad_loop_time = 1;
        FirebaseAnalytics.Reset();
        AdsManager.Instance.StartLoopIntersAds();
        AdsManager.Instance.StopLoopIntersAds();
        EngineHost.Run(2f);
        Assert.Empty(Events("ad_opportunity"));
    }

    [Fact]
    public void NoAdsFollowsTheRemoteValueAndRemoveAdsLogsIt()
    {
        bool fetched = false;
        RemoteConfigControl.OnFetchDone += () => fetched = true;
        Boot();
        RunUntil(() => GameplayController._IsLoadAdsSuccess);
        Assert.False(AdsManager.Instance.IsNoAds());
        // Setting the server value to "0" and fetching again turns no-ads on at runtime.
        RemoteConfigServer.Values["AdsManager"] = "0";
        RemoteConfigControl.Instance.FetchDataAsync();
        RunUntil(() => fetched);
        Assert.True(AdsManager.Instance.IsNoAds());
        AdsManager.Instance.RemoveAds();
        Assert.True(Logged("NoADS"));
    }

    [Fact]
    public void FirebaseInitMarksItselfReadyTagsTheUserAndNotifies()
    {
        bool done = false;
        // Init sets isInitialized and tags the user as Non-IAP.
        FirebaseManager.OnInitDone += () => done = true;
        Boot();
        RunUntil(() => done);
        Assert.True(FirebaseManager.Instance.isInitialized);
        Assert.Equal("Non-IAP", FirebaseAnalytics.UserProperties[FirebaseAnalytics.UserPropertyIsPaidUser]);
    }

    [Fact]
    public void FacebookInitialisesOnceAndTheKeyboardAnswerIsLogged()
    {
        Boot();
        Assert.True(FB.IsInitialized);
        Assert.Equal(1, FB.ActivateAppCount);
        // Each FacebookManager activates the app once, so a second instance raises the count from
        // 1 to 2.
        new GameObject("Second").AddComponent<FacebookManager>();
        Assert.Equal(2, FB.ActivateAppCount);

        FBWindowsSoftKeyboardManager keyboard = Find<FBWindowsSoftKeyboardManager>("FacebookKeyboard");
        // Opening the soft keyboard logs exactly one callback line with open set to True.
        keyboard.SetSoftKeyboardOpenButton();
        Assert.Equal("CallbackSetSoftKeyboardOpen(), open: True", keyboard.Logger.logs.Single());
    }
}
