// Stand-in for the Unity engine (UnityEngine): Debug, Application, Time, Resources, PlayerPrefs, scenes and load-time hooks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine;
public enum LogType { Error, Assert, Warning, Log, Exception }
public delegate void LogCallback(string condition, string stackTrace, LogType type);
public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }

public static class Debug
{
    static readonly object gate = new();
    static void Write(LogType type, string prefix, object message, string stack)
    {
        string text = message?.ToString() ?? "Null";
        lock (gate) Console.Out.WriteLine(prefix + text);
        try { Application.Raise(text, stack, type); } catch { }
    }
    public static void Log(object message) => Write(LogType.Log, "", message, "");
    /// <summary>
    /// The context object is ignored here; Unity uses it only to link the console entry to an
    /// object.
    /// </summary>
    public static void Log(object message, Object context) => Log(message);
    public static void LogWarning(object message) => Write(LogType.Warning, "Warning: ", message, "");
    public static void LogError(object message) => Write(LogType.Error, "Error: ", message, "");
    public static void LogException(Exception exception) => Write(LogType.Exception, "Exception: ", exception == null ? null : $"{exception.GetType().Name}: {exception.Message}", exception?.StackTrace ?? "");
}

public static class Application
{
    /// <summary>
    /// Reachability and platform start as fixed values and can be set, and isEditor is always
    /// false, while in Unity these come from the device the player runs on and platform has no
    /// setter.
    /// </summary>
    public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
    public static bool isEditor => false;
    public static int targetFrameRate { get; set; } = -1;
    public static event LogCallback logMessageReceived;
    internal static void Raise(string c, string s, LogType t) => logMessageReceived?.Invoke(c, s, t);
    internal static void Reset()
    {
        internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; platform = RuntimePlatform.Android;
        targetFrameRate = -1; logMessageReceived = null;
    }
}

public static class Time
{
    internal static double t, real, fixedT, acc;
    internal static float dt, udt;
    public static float time => (float)t;
    public static float deltaTime => dt;
    public static float unscaledDeltaTime => udt;
    public static float unscaledTime => (float)real;
    public static float realtimeSinceStartup => (float)real;
    public static float fixedTime => (float)fixedT;
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float timeScale { get; set; } = 1;
    public static int frameCount { get; internal set; }
    internal static void Reset() { t = real = fixedT = acc = 0; dt = udt = 0; fixedDeltaTime = 0.02f; timeScale = 1; frameCount = 0; }
}

public static class Resources
{
    internal static readonly Dictionary<string, Object> assets = new();
    /// <summary>
    /// Only objects put into assets are found, while Unity loads from Resources folders in the
    /// build.
    /// </summary>
    public static Object Load(string path) => path != null && assets.TryGetValue(path, out var o) && !Object.Dead(o) ? o : null;
    public static T Load<T>(string path) where T : Object => Load(path) as T;
}

public static class PlayerPrefs
{
    static readonly object gate = new();
    static Dictionary<string, string> map;
    static string loaded;
    static Dictionary<string, string> M
    {
        get
        {
            if (map != null && loaded == EngineHost.PlayerPrefsPath) return map;
            loaded = EngineHost.PlayerPrefsPath;
            try { map = File.Exists(loaded) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loaded)) : null; }
            catch (Exception e) { Debug.LogWarning($"PlayerPrefs: cannot read {loaded}: {e.Message}"); map = null; }
            return map ??= new();
        }
    }
    // As in Unity, PlayerPrefs work on the main thread only: code that a task runs (a continuation) is refused.
    static Dictionary<string, string> Main() => System.Threading.Tasks.Task.CurrentId != null
        ? throw new InvalidOperationException("PlayerPrefs can only be called from the main thread.") : M;
    static void Edit(Action<Dictionary<string, string>> change)
    {
        // Every change is written to the file at once, while Unity keeps changes in memory until
        // Save or quitting.
        lock (gate) { change(Main()); File.WriteAllText(loaded, JsonSerializer.Serialize(map)); }
    }
    static string Get(string key, char kind) { lock (gate) return Main().TryGetValue(key, out var v) && v[0] == kind ? v.Substring(2) : null; }
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;
    public static void SetInt(string key, int value) => Edit(m => m[key] = "i:" + value.ToString(inv));
    public static void SetFloat(string key, float value) => Edit(m => m[key] = "f:" + value.ToString(inv));
    public static void SetString(string key, string value) => Edit(m => m[key] = "s:" + value);
    public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, inv) : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string s ? float.Parse(s, inv) : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
    public static bool HasKey(string key) { lock (gate) return Main().ContainsKey(key); }
    public static void DeleteKey(string key) => Edit(m => m.Remove(key));
    public static void DeleteAll() => Edit(m => m.Clear());
    public static void Save() => Edit(m => { });
}

public enum RuntimeInitializeLoadType { AfterSceneLoad = 0, BeforeSceneLoad = 1, AfterAssembliesLoaded = 2, BeforeSplashScreen = 3, SubsystemRegistration = 4 }

[AttributeUsage(AttributeTargets.Method)]
public class RuntimeInitializeOnLoadMethodAttribute : Attribute
{
    public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType = RuntimeInitializeLoadType.AfterSceneLoad) { this.loadType = loadType; }
    public RuntimeInitializeLoadType loadType { get; set; }
}
