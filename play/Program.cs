// The host: plays the engine player's part. It registers the scenes, runs the start-up methods in
// load-type order, loads scene 0, taps and presses Play as a player would, and runs frames.
using System;
using System.IO;
using Firebase.RemoteConfig;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Usage: play [seconds of game time] [remote config json]
    /// </summary>
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 10f;
        string remoteConfig = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "remote-config.json");
        if (File.Exists(remoteConfig))
        {
            RemoteConfigServer.Load(remoteConfig);
        }

        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Exception) Console.WriteLine(stackTrace);
        };
        GameScenes.Register();
        EngineHost.Boot(typeof(Bootstrapper3rd).Assembly);
        EngineHost.Run(1f);

        LeanTouch.SimulateTap();
        GameObject.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
        EngineHost.Run(seconds);

        Debug.Log($"Scene: {SceneManager.GetActiveScene().name}, player level {GameScenes.PlayerStats.playerLevel}, exp {GameScenes.PlayerStats.playerExp}");
        return 0;
    }
}
