using UnityEngine;

/// <summary>
/// The game's own log lines.
/// </summary>
public static class CDebug
{
    public static void LogEvent(string eventName)
    {
        Debug.Log("Event: " + eventName);
    }
}
