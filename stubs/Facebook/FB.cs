// Stand-in for the Facebook SDK for Unity: initialises locally, counts app activations and tracks the soft keyboard state.
using System;

namespace Facebook.Unity;

/// <summary>
/// Init sets IsInitialized and calls onInitComplete before returning, unlike the asynchronous
/// Facebook SDK, and ActivateApp only counts calls instead of logging an app event.
/// </summary>
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate<T>(T result) where T : IResult;

public interface IResult { string RawResult { get; } }
public interface ISoftKeyboardOpenResult : IResult { bool SoftKeyboardIsOpen { get; } }

class SoftKeyboardOpenResult : ISoftKeyboardOpenResult
{
    public bool SoftKeyboardIsOpen { get; set; }
    public string RawResult => "{\"soft_keyboard_open\":" + (SoftKeyboardIsOpen ? "true" : "false") + "}";
}

public static class FB
{
    public static int ActivateAppCount;
    public static bool IsInitialized { get; private set; }
    public static bool SoftKeyboardOpen { get; private set; }
    public static HideUnityDelegate OnHideUnity { get; private set; }

    public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        IsInitialized = true;
        OnHideUnity = onHideUnity;
        Console.WriteLine("[Facebook] Init");
        onInitComplete?.Invoke();
    }

    public static void ActivateApp()
    {
        Console.WriteLine("[Facebook] ActivateApp");
        ActivateAppCount++;
    }

    public static void SetSoftKeyboardOpen(bool open, FacebookDelegate<ISoftKeyboardOpenResult> callback)
    {
        SoftKeyboardOpen = open;
        callback?.Invoke(new SoftKeyboardOpenResult { SoftKeyboardIsOpen = open });
    }

    public static void Reset()
    {
        IsInitialized = SoftKeyboardOpen = false;
        ActivateAppCount = 0;
        OnHideUnity = null;
    }
}
