using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// Sends the game's level events to Firebase Analytics.
/// </summary>
public class AnalyticsNotificationManager : MonoBehaviour
{
    public static AnalyticsNotificationManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void SendGameOverAnalytics(string sceneName)
    {
        FirebaseAnalytics.LogEvent(AnalyticsEvent.LEVEL_FAIL, "scene", sceneName);
    }
}
