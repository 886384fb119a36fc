/*
 * Keeps remote ad settings in public fields and refreshes them from Firebase Remote Config. Init
 * first fills the fields from PlayerPrefs, then registers in-app defaults and chains a fetch.
 * After a successful fetch, FetchComplete activates the results on the main thread, copies them
 * into the fields, writes them back to PlayerPrefs and raises OnFetchDone. After a failed or
 * pending fetch the fields keep what LoadData gave them, which is the last saved settings, or the
 * built-in fallbacks on a first launch.
 */
using Firebase.Extensions;
using Firebase.RemoteConfig;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using UnityEngine;

public class RemoteConfigControl : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; a second copy destroys its own GameObject and leaves this one in
    /// place.
    /// </summary>
    public static RemoteConfigControl Instance;

    /// <summary>
    /// Raised only after a successful fetch has been activated and the fields updated; failed or
    /// pending fetches do not raise it.
    /// </summary>
    public static event Action OnFetchDone;
    [HideInInspector] public bool open_ad_on_off;
    [HideInInspector] public bool offline_play_on_off;

    [HideInInspector] public int inter_ad_capping_time;
    [HideInInspector] public int open_ad_capping_time;

    [HideInInspector] public string OPEN_AD_UNIT_ID;
    [HideInInspector] public string OPEN_AD_UNIT_ID_IOS;
    [HideInInspector] public string NATIVE_AD_UNIT_ID;
    [HideInInspector] public string NATIVE_AD_UNIT_ID_IOS;

    [HideInInspector] public int inter_ad_loop_time;
    [HideInInspector] public int time_pause_to_show_AOA;


    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    public void Init()
    {
        // Runs before any Firebase call, so the fields hold usable values at once while the fetch
        // completes later on another task.
        LoadData();
        // Init Default value
        System.Collections.Generic.Dictionary<string, object> defaults =
            new System.Collections.Generic.Dictionary<string, object>();

        // These are the values that are used if we haven't fetched data from the
        // server
        // yet, or if we ask for values that the server doesn't have:
        defaults.Add("open_ad_on_off", true);
        defaults.Add("offline_play_on_off", false);

        // These must match the fallbacks in LoadData, or a first launch and a run using Firebase
        // defaults would start from different settings.
        defaults.Add("inter_ad_capping_time", 1);
        defaults.Add("open_ad_capping_time", 0);

        defaults.Add("OPEN_AD_UNIT_ID", "YOUR_OPEN_AD_UNIT_ID");
        defaults.Add("OPEN_AD_UNIT_ID_IOS", "YOUR_OPEN_AD_UNIT_ID_IOS");
        defaults.Add("NATIVE_AD_UNIT_ID", "YOUR_NATIVE_AD_UNIT_ID");
        defaults.Add("NATIVE_AD_UNIT_ID_IOS", "YOUR_NATIVE_AD_UNIT_ID_IOS");
        defaults.Add("inter_ad_loop_time", 10);
        defaults.Add("time_pause_to_show_AOA", 180);

        // The fetch begins only after the defaults are set, so GetValue in RefrectProperties
        // returns these for keys the server lacks.
        FirebaseRemoteConfig.DefaultInstance.SetDefaultsAsync(defaults).ContinueWith(
      task => FetchDataAsync());
    }

    // Start a fetch request.
    // FetchAsync only fetches new data if the current data is older than the provided
    // timespan.  Otherwise it assumes the data is "recent enough", and does nothing.
    // By default the timespan is 12 hours, and for production apps, this is a good
    // number.  For this example though, it's set to a timespan of zero, so that
    // changes in the console will always show up immediately.
    public void FetchDataAsync()
    {
        UnityEngine.Debug.Log("Fetching data...");
        Task fetchTask =
            FirebaseRemoteConfig.DefaultInstance.FetchAsync(
                TimeSpan.Zero);
        // FetchComplete runs for every outcome of the fetch task, including a fault or a
        // cancellation.
        fetchTask.ContinueWith(FetchComplete);
    }

    void FetchComplete(Task fetchTask)
    {
        if (fetchTask.IsCanceled)
        {
            UnityEngine.Debug.Log("Fetch canceled.");
        }
        else if (fetchTask.IsFaulted)
        {
            UnityEngine.Debug.Log("Fetch encountered an error.");
        }
        else if (fetchTask.IsCompleted)
        {
            UnityEngine.Debug.Log("Fetch completed successfully!");
        }

        // The first if-chain only logs; what happens next depends on LastFetchStatus here.
        var info = FirebaseRemoteConfig.DefaultInstance.Info;
        switch (info.LastFetchStatus)
        {
            // Fetched values reach GetValue only after activation, so only this branch changes the
            // fields.
            case LastFetchStatus.Success:
                FirebaseRemoteConfig.DefaultInstance.ActivateAsync()
                        .ContinueWithOnMainThread(activateResult =>
                        {
                            UnityEngine.Debug.Log($"<color=#00FF00>FirebaseRemoteConfig RemoteConfigHelper Remote data loaded and ready.</color>");
                            // Runs on the main thread after activation, so fields change only
                            // once the fetched values are active, and PlayerPrefs can save them.
                            RefrectProperties();
                            OnFetchDone?.Invoke();
                        });
                break;
            // Failure only logs; the fields keep their current values and OnFetchDone is not
            // raised.
            case LastFetchStatus.Failure:
                switch (info.LastFetchFailureReason)
                {
                    case FetchFailureReason.Error:
                        UnityEngine.Debug.Log("RemoteConfigHelper Fetch failed for unknown reason");
                        break;
                    case FetchFailureReason.Throttled:
                        UnityEngine.Debug.Log("RemoteConfigHelper Fetch throttled until " + info.ThrottledEndTime);
                        break;
                    default:
                        UnityEngine.Debug.Log("RemoteConfigHelper Fetch failed");
                        break;
                }
                break;
            case LastFetchStatus.Pending:
                UnityEngine.Debug.Log("RemoteConfigHelper Latest Fetch call still pending.");
                break;
        }
    }

    /// <summary>
    /// Numbers come back as long and are cast to int, which in C#'s default unchecked context keeps
    /// only the low 32 bits of out-of-range values.
    /// </summary>
    void RefrectProperties()
    {
        open_ad_on_off = FirebaseRemoteConfig.DefaultInstance.GetValue("open_ad_on_off").BooleanValue;
        offline_play_on_off = FirebaseRemoteConfig.DefaultInstance.GetValue("offline_play_on_off").BooleanValue;
        inter_ad_capping_time = (int)FirebaseRemoteConfig.DefaultInstance.GetValue("inter_ad_capping_time").LongValue;
        open_ad_capping_time = (int)FirebaseRemoteConfig.DefaultInstance.GetValue("open_ad_capping_time").LongValue;
        OPEN_AD_UNIT_ID = FirebaseRemoteConfig.DefaultInstance.GetValue("OPEN_AD_UNIT_ID").StringValue;
        OPEN_AD_UNIT_ID_IOS = FirebaseRemoteConfig.DefaultInstance.GetValue("OPEN_AD_UNIT_ID_IOS").StringValue;
        NATIVE_AD_UNIT_ID = FirebaseRemoteConfig.DefaultInstance.GetValue("NATIVE_AD_UNIT_ID").StringValue;
        NATIVE_AD_UNIT_ID_IOS = FirebaseRemoteConfig.DefaultInstance.GetValue("NATIVE_AD_UNIT_ID_IOS").StringValue;
        inter_ad_loop_time = (int)FirebaseRemoteConfig.DefaultInstance.GetValue("inter_ad_loop_time").LongValue;
        time_pause_to_show_AOA = (int)FirebaseRemoteConfig.DefaultInstance.GetValue("time_pause_to_show_AOA").LongValue;

        // Saving here lets the next launch's LoadData start from these values before its own fetch
        // completes.
        SaveData();
    }


    void SaveData()
    {
        // bool.ToString writes "True" or "False", and bool.Parse in LoadData reads these
        // case-insensitively, as well as the lowercase fallbacks.
        PlayerPrefs.SetString("open_ad_on_off", open_ad_on_off.ToString());
        PlayerPrefs.SetString("offline_play_on_off", offline_play_on_off.ToString());
        PlayerPrefs.SetInt("inter_ad_capping_time", inter_ad_capping_time);
        PlayerPrefs.SetInt("open_ad_capping_time", open_ad_capping_time);
        PlayerPrefs.SetString("OPEN_AD_UNIT_ID", OPEN_AD_UNIT_ID);
        PlayerPrefs.SetString("OPEN_AD_UNIT_ID_IOS", OPEN_AD_UNIT_ID_IOS);
        PlayerPrefs.SetString("NATIVE_AD_UNIT_ID", NATIVE_AD_UNIT_ID);
        PlayerPrefs.SetString("NATIVE_AD_UNIT_ID_IOS", NATIVE_AD_UNIT_ID_IOS);
        PlayerPrefs.SetInt("inter_ad_loop_time", inter_ad_loop_time);
        PlayerPrefs.SetInt("time_pause_to_show_AOA", time_pause_to_show_AOA);

    }

    void LoadData()
    {
        // Each fallback equals the Firebase default in Init and applies when the key has never
        // been saved.
        open_ad_on_off = bool.Parse(PlayerPrefs.GetString("open_ad_on_off", "true"));
        offline_play_on_off = bool.Parse(PlayerPrefs.GetString("offline_play_on_off", "false"));
        inter_ad_capping_time = PlayerPrefs.GetInt("inter_ad_capping_time", 1);
        open_ad_capping_time = PlayerPrefs.GetInt("open_ad_capping_time", 0);
        OPEN_AD_UNIT_ID = PlayerPrefs.GetString("OPEN_AD_UNIT_ID", "YOUR_OPEN_AD_UNIT_ID");
        OPEN_AD_UNIT_ID_IOS = PlayerPrefs.GetString("OPEN_AD_UNIT_ID_IOS", "YOUR_OPEN_AD_UNIT_ID_IOS");
        NATIVE_AD_UNIT_ID = PlayerPrefs.GetString("NATIVE_AD_UNIT_ID", "YOUR_NATIVE_AD_UNIT_ID");
        NATIVE_AD_UNIT_ID_IOS = PlayerPrefs.GetString("NATIVE_AD_UNIT_ID_IOS", "YOUR_NATIVE_AD_UNIT_ID_IOS");
        inter_ad_loop_time = PlayerPrefs.GetInt("inter_ad_loop_time", 10);
        time_pause_to_show_AOA = PlayerPrefs.GetInt("time_pause_to_show_AOA", 180);

    }
}
