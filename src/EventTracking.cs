/*
 * Logs ad events to Firebase Analytics. The AppLovin revenue dictionary becomes one parameter per
 * entry. The other three methods log the ad format, and LogAdsError adds the error code.
 */
using System.Collections.Generic;
using Firebase.Analytics;

/// <summary>
/// Ad tracking events, logged to Firebase Analytics.
/// </summary>
public static class EventTracking
{
    public static void LogRevenueEventApplovin(Dictionary<string, object> data)
    {
        List<Parameter> parameters = new List<Parameter>();
        foreach (KeyValuePair<string, object> pair in data)
        {
            // Only double values stay numeric. Any other value, an int included, is sent as its
            // ToString text, and a null value becomes a null string.
            parameters.Add(pair.Value is double value ? new Parameter(pair.Key, value) : new Parameter(pair.Key, pair.Value?.ToString()));
        }
        FirebaseAnalytics.LogEvent("ad_revenue_applovin", parameters.ToArray());
    }

    public static void LogAdsOpportunity(string format)
    {
        FirebaseAnalytics.LogEvent("ad_opportunity", "ad_format", format);
    }

    public static void SubmitFailTimeLoadAd(string format)
    {
        FirebaseAnalytics.LogEvent("ad_load_fail", "ad_format", format);
    }

    public static void LogAdsError(MaxSdkBase.AdInfo adInfo, int errorCode)
    {
        // A null adInfo is logged with an empty ad format instead of failing.
        FirebaseAnalytics.LogEvent("ad_error", new Parameter("ad_format", adInfo?.AdFormat ?? ""), new Parameter("error_code", errorCode));
    }
}
