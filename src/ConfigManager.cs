using System;
using System.Collections;
using Firebase.RemoteConfig;
using UnityEngine;

/// <summary>
/// Ad settings: the remote config values that RemoteConfigControl holds, and the few it doesn't.
/// </summary>
public static class ConfigManager
{
    public static string LinkTestDevice = "";

    public static float DelayShowLoopInters => RemoteConfigControl.Instance.inter_ad_loop_time;

    public static float TimeCloseIntersAds => RemoteConfigControl.Instance.inter_ad_capping_time;

    public static bool IsEUUser => FirebaseRemoteConfig.DefaultInstance.GetValue("IsEUUser").BooleanValue;

    /// <summary>
    /// 0 turns ads off; 1 while the server has no value.
    /// </summary>
    public static int AdsManager
    {
        get
        {
            ConfigValue value = FirebaseRemoteConfig.DefaultInstance.GetValue("AdsManager");
            return value.Source == ValueSource.StaticValue ? 1 : (int)value.LongValue;
        }
    }

    /// <summary>
    /// Calls back once the fetched values are active (RemoteConfigControl.OnFetchDone), with
    /// success; a failed fetch calls back too.
    /// </summary>
    public static void InitConfig(Action<bool> onDone, string linkTestDevice)
    {
        LinkTestDevice = linkTestDevice;
        RemoteConfigControl.Instance.StartCoroutine(WaitForFetch(onDone));
    }

    private static IEnumerator WaitForFetch(Action<bool> onDone)
    {
        bool isFetchDone = false;
        RemoteConfigControl.OnFetchDone += () => isFetchDone = true;
        yield return new WaitUntil(() => isFetchDone || FirebaseRemoteConfig.DefaultInstance.Info.LastFetchStatus == LastFetchStatus.Failure);
        onDone?.Invoke(isFetchDone);
    }
}
