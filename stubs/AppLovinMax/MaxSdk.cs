// Stand-in for the AppLovin MAX ads SDK: no network and no real ads; loads fill at once unless MaxSdk.NoFill is set,
// and a shown full-screen ad closes on the next frame step.
using System;
using System.Collections.Generic;
using C = MaxSdkCallbacks;

public class MaxSdkBase
{
    public class AdInfo { public string AdUnitIdentifier, AdFormat, NetworkName, Placement, RevenuePrecision; public double Revenue; }
    public class ErrorInfo { public int Code; public string Message; }
    public class Reward { public string Label; public int Amount; }
    public class SdkConfiguration { public bool IsSuccessfullyInitialized; }
    public enum AdViewPosition { TopCenter, Centered, BottomCenter }
}

public class MaxSdk : MaxSdkBase
{
    public static bool NoFill;
    // Set by the host: the player closes rewarded ads before the reward.
    public static bool ClosedEarly;
    static bool initialized, consent, ageRestricted;
    static string sdkKey;

    public static void SetSdkKey(string key) => sdkKey = key;
    public static void SetHasUserConsent(bool value) => consent = value;
    public static void SetIsAgeRestrictedUser(bool value) => ageRestricted = value;
    public static bool IsInitialized() => initialized;

    public static void InitializeSdk()
    {
        initialized = true;
        UnityEngine.Debug.Log($"[MAX] initialized key={sdkKey} consent={consent} ageRestricted={ageRestricted}");
        // Initialization completes inside this call and fires OnSdkInitializedEvent at once. The
        // real SDK reports it later through that callback.
        C.Initialized(new SdkConfiguration { IsSuccessfullyInitialized = true });
    }

    public static void LoadInterstitial(string id) => C.Interstitial.Load(id, "INTER");
    public static bool IsInterstitialReady(string id) => C.Interstitial.IsReady(id);
    public static void ShowInterstitial(string id) => C.Interstitial.Show(id, "INTER");
    public static void LoadRewardedAd(string id) => C.Rewarded.Load(id, "REWARDED");
    public static bool IsRewardedAdReady(string id) => C.Rewarded.IsReady(id);
    public static void ShowRewardedAd(string id) => C.Rewarded.Show(id, "REWARDED", ClosedEarly ? null : C.Rewarded.GiveReward);
    public static void LoadAppOpenAd(string id) => C.AppOpen.Load(id, "APPOPEN");
    public static bool IsAppOpenAdReady(string id) => C.AppOpen.IsReady(id);
    public static void ShowAppOpenAd(string id) => C.AppOpen.Show(id, "APPOPEN");
    public static void LoadBanner(string id) => C.Banner.Load(id, "BANNER");
    /// <summary>
    /// The position argument is ignored here and in CreateMRec. The real SDK places the ad view at
    /// that position.
    /// </summary>
    public static void CreateBanner(string id, AdViewPosition position) => C.Banner.Create(id);
    public static void ShowBanner(string id) => C.Banner.SetShown(id, "BANNER", true);
    public static void HideBanner(string id) => C.Banner.SetShown(id, "BANNER", false);
    public static bool IsBannerShowing(string id) => C.Banner.IsShown(id);
    public static void CreateMRec(string id, AdViewPosition position) => C.MRec.Create(id);
    public static void ShowMRec(string id) => C.MRec.SetShown(id, "MREC", true);
    public static void HideMRec(string id) => C.MRec.SetShown(id, "MREC", false);
    public static bool IsMRecShowing(string id) => C.MRec.IsShown(id);

    /// <summary>
    /// Every ad here reports network AppLovin and a fixed revenue of 0.001. The real SDK reports
    /// the serving network and the actual revenue.
    /// </summary>
    internal static AdInfo Info(string id, string format) => new AdInfo { AdUnitIdentifier = id, AdFormat = format, NetworkName = "AppLovin", Placement = "", Revenue = 0.001, RevenuePrecision = "publisher_defined" };

    public static void Reset()
    {
        NoFill = ClosedEarly = initialized = consent = ageRestricted = false;
        sdkKey = null;
        C.Reset();
    }
}

public static class MaxSdkCallbacks
{
    public static event Action<MaxSdkBase.SdkConfiguration> OnSdkInitializedEvent;
    internal static void Initialized(MaxSdkBase.SdkConfiguration config) => OnSdkInitializedEvent?.Invoke(config);

    // Generic so that each format class below gets its own static events and state.
    public abstract class FormatEvents<T>
    {
        public static event Action<string, MaxSdkBase.AdInfo> OnAdLoadedEvent, OnAdDisplayedEvent, OnAdClickedEvent, OnAdHiddenEvent, OnAdRevenuePaidEvent;
        public static event Action<string, MaxSdkBase.ErrorInfo> OnAdLoadFailedEvent;
        public static event Action<string, MaxSdkBase.ErrorInfo, MaxSdkBase.AdInfo> OnAdDisplayFailedEvent;
        static readonly HashSet<string> ready = new(), shown = new(), created = new();

        internal static void Load(string id, string format)
        {
            bool fill = !MaxSdk.NoFill;
            Console.WriteLine($"[MAX] load {format} {id}: " + (fill ? "filled" : "no fill"));
            lock (ready) { if (fill) ready.Add(id); else ready.Remove(id); }
            // Load results fire synchronously inside the load call. The real SDK raises them
            // later, once the network answers.
            if (fill) OnAdLoadedEvent?.Invoke(id, MaxSdk.Info(id, format));
            else OnAdLoadFailedEvent?.Invoke(id, new MaxSdkBase.ErrorInfo { Code = 204, Message = "No Fill" });
        }

        internal static bool IsReady(string id) { lock (ready) return ready.Contains(id); }

        internal static void Show(string id, string format, Action<string, MaxSdkBase.AdInfo> beforeHidden = null)
        {
            bool wasReady;
            lock (ready) wasReady = ready.Remove(id);
            Console.WriteLine($"[MAX] show {format} {id}: " + (wasReady ? "displayed" : "not ready"));
            var info = MaxSdk.Info(id, format);
            if (!wasReady) { OnAdDisplayFailedEvent?.Invoke(id, new MaxSdkBase.ErrorInfo { Code = -24, Message = "Ad not ready" }, info); return; }
            OnAdDisplayedEvent?.Invoke(id, info);
            OnAdRevenuePaidEvent?.Invoke(id, info);
            // The player closes the ad on a later frame.
            lock (UnityEngine.Engine.later) UnityEngine.Engine.later.Add(() => { beforeHidden?.Invoke(id, info); OnAdHiddenEvent?.Invoke(id, info); });
        }

        internal static void Create(string id) { lock (created) created.Add(id); }

        // An ad view that was never created has nothing to show.
        internal static void SetShown(string id, string format, bool show)
        {
            bool made;
            lock (created) made = created.Contains(id);
            Console.WriteLine($"[MAX] {(show ? "show" : "hide")} {format} {id}" + (made ? "" : ": not created"));
            show &= made;
            lock (shown) { if (show) shown.Add(id); else shown.Remove(id); }
        }

        internal static bool IsShown(string id) { lock (shown) return shown.Contains(id); }

        internal static void ResetFormat()
        {
            OnAdLoadedEvent = OnAdDisplayedEvent = OnAdClickedEvent = OnAdHiddenEvent = OnAdRevenuePaidEvent = null;
            OnAdLoadFailedEvent = null;
            OnAdDisplayFailedEvent = null;
            lock (ready) ready.Clear();
            lock (shown) shown.Clear();
            lock (created) created.Clear();
        }
    }

    public sealed class Interstitial : FormatEvents<Interstitial> { }
    public sealed class AppOpen : FormatEvents<AppOpen> { }
    public sealed class Banner : FormatEvents<Banner> { }
    public sealed class MRec : FormatEvents<MRec> { }

    public sealed class Rewarded : FormatEvents<Rewarded>
    {
        public static event Action<string, MaxSdkBase.Reward, MaxSdkBase.AdInfo> OnAdReceivedRewardEvent;
        /// <summary>
        /// The reward is always labelled reward with an amount of 1, rather than the values set for
        /// the ad unit.
        /// </summary>
        internal static void GiveReward(string id, MaxSdkBase.AdInfo info) => OnAdReceivedRewardEvent?.Invoke(id, new MaxSdkBase.Reward { Label = "reward", Amount = 1 }, info);
        internal static void ResetReward() => OnAdReceivedRewardEvent = null;
    }

    internal static void Reset()
    {
        OnSdkInitializedEvent = null;
        Interstitial.ResetFormat(); Rewarded.ResetFormat(); Rewarded.ResetReward(); AppOpen.ResetFormat(); Banner.ResetFormat(); MRec.ResetFormat();
    }
}
