/*
 * Starts Firebase's dependency check when Execute calls Init. In the continuation it marks
 * Firebase as initialized, logs the time since Start and tags the user as paying or not from the
 * remove-ads purchase. It then raises OnInitDone.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using Firebase;
using Firebase.Analytics;
using UnityEngine;


public class FirebaseManager : MonoBehaviour
{
    public static FirebaseManager Instance;
    public bool isInitialized;

    float _timeInit;

    public static event Action OnInitDone;

    void Awake()
    {
        // Keeps the first instance; a later copy destroys its own GameObject.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    IEnumerator Start()
    {
        _timeInit = Time.time;
        yield return null;
    }

    public void Init()
    {
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(OnInitFinish);
    }

    void OnInitFinish(Task<DependencyStatus> task)
    {
        // The DependencyStatus result is never read, so this flag and OnInitDone follow any
        // outcome of the check.
        isInitialized = true;
        Debug.Log($"<color=#FF0>OnInitFinish FirebaseManager: {Time.time - _timeInit}</color>");
        FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertyIsPaidUser, IAPManager.Instance.IsPurchasedRemoveAds ? "IAP" : "Non-IAP");
        OnInitDone?.Invoke();
    }
}
