/*
 * Keeps one WaitForSecondsRealtime per duration, so coroutines that wait the same real-time span
 * share one instance instead of allocating a new one on each call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One cached WaitForSecondsRealtime per duration, as HelperFunctions does for WaitForSeconds.
/// </summary>
public static class YieldInstructionCache
{
    private static readonly Dictionary<float, WaitForSecondsRealtime> RealtimeWaits = new Dictionary<float, WaitForSecondsRealtime>();

    public static WaitForSecondsRealtime WaitForSecondsRealtime(float seconds)
    {
        // Keys match exact float values, so a duration that differs even slightly gets its own
        // entry; nothing here ever removes an entry.
        if (!RealtimeWaits.TryGetValue(seconds, out var wait))
        {
            wait = new UnityEngine.WaitForSecondsRealtime(seconds);
            RealtimeWaits[seconds] = wait;
        }
        return wait;
    }
}
