using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Facebook.Unity;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine, fresh SDK stand-ins and its own PlayerPrefs file, with the
/// host's scenes registered, as a new player would.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Logs = new List<string>();
    private readonly string prefsPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");

    protected GameTest()
    {
        EngineHost.Reset();
        MaxSdk.Reset();
        FB.Reset();
        FirebaseAnalytics.Reset();
        FirebaseRemoteConfig.Reset();
        RemoteConfigServer.Clear();
        // Static events, flags and singletons of the game outlive the objects of the last test.
        foreach (Type type in typeof(Bootstrapper3rd).Assembly.GetTypes().Append(typeof(LeanTouch)))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsInitOnly && !field.IsLiteral && (typeof(Delegate).IsAssignableFrom(field.FieldType)
                    || field.FieldType == typeof(bool) || typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType)))
                {
                    field.SetValue(null, field.FieldType == typeof(bool) ? false : null);
                }
            }
        }
        EngineHost.PlayerPrefsPath = prefsPath;
        Application.logMessageReceived += OnLog;
        GameScenes.Register();
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        File.Delete(prefsPath);
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        lock (Logs) Logs.Add(type == LogType.Exception ? condition + stackTrace : condition);
    }

    protected bool Logged(string text)
    {
        lock (Logs) return Logs.Any(line => line.Contains(text));
    }

    protected static void Boot() => EngineHost.Boot(typeof(Bootstrapper3rd).Assembly);

    /// <summary>
    /// Boots, waits for the ads to start, and presses Play on the menu.
    /// </summary>
    protected void Play()
    {
        Boot();
        RunUntil(() => GameplayController._IsLoadAdsSuccess);
        EngineHost.Run(1.2f);
        GameObject.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
        EngineHost.Step();
    }

    /// <summary>
    /// Runs frames until the condition holds; Firebase answers on pool threads, so real time passes too.
    /// </summary>
    protected static void RunUntil(Func<bool> condition)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!condition() && DateTime.Now < end)
        {
            EngineHost.Step();
            Thread.Sleep(2);
        }
        Assert.True(condition(), "condition not reached");
    }

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static GameObject Field(object target, string name) => EngineHost.GetField<GameObject>(target, name);

    protected static LoggedEvent[] Events(string name) => FirebaseAnalytics.Events.Where(e => e.Name == name).ToArray();

    protected static PlayerManager Player => PlayerManager.Instance;

    protected static PlayerStatsSO Stats => GameScenes.PlayerStats;

    /// <summary>
    /// An enemy of the given level from the spawner's prefabs, dropped where the player stands.
    /// </summary>
    protected static GameObject EnemyAtPlayer(int level = 0)
    {
        List<GameObject> prefabs = EngineHost.GetField<List<GameObject>>(UnityEngine.Object.FindObjectOfType<EnemySpawner>(true), "enemyPrefabs");
        return UnityEngine.Object.Instantiate(prefabs[level], Player.transform.position, Quaternion.identity);
    }
}
