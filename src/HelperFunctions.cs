/*
 * Caches one WaitForSeconds per exact duration, so coroutines reuse an object rather than
 * allocating one for each wait.
 */
using System.Collections.Generic;
using UnityEngine;

public static class HelperFunctions
{
    /// <summary>
    /// Every caller shares this cache, and nothing ever removes entries from it.
    /// </summary>
    private static readonly Dictionary<float, WaitForSeconds> WaitForSeconds = new Dictionary<float, WaitForSeconds>();

    public static WaitForSeconds GetWaitForSeconds(float seconds)
    {
        if (WaitForSeconds.TryGetValue(seconds, out var wfs)) return wfs;
        WaitForSeconds[seconds] = new WaitForSeconds(seconds);
        return WaitForSeconds[seconds];
    }
}
