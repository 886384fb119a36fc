// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;
public struct Scene
{
    internal Scene(int index) { buildIndex = index; }
    public int buildIndex { get; }
    public string name => IsValid() ? SceneManager.scenes[buildIndex].name : null;
    public bool IsValid() => buildIndex >= 0 && buildIndex < SceneManager.scenes.Count;
}

public static class SceneManager
{
    internal static readonly List<(string name, Action build)> scenes = new();
    internal static int active = -1, pending = -1;
    internal static bool loading;
    public static int sceneCountInBuildSettings => scenes.Count;
    public static Scene GetActiveScene() => new Scene(active);
    public static void LoadScene(string sceneName)
    {
        int i = scenes.FindIndex(s => s.name == sceneName);
        if (i < 0) Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
        else LoadScene(i);
    }
    public static void LoadScene(int sceneBuildIndex)
    {
        if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count) { Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded"); return; }
        // Outside a step the scene loads at once, while Unity finishes a LoadScene only in the
        // next frame.
        if (Engine.inStep || loading) pending = sceneBuildIndex; else LoadNow(sceneBuildIndex);
    }
    internal static void LoadNow(int index)
    {
        loading = true;
        try
        {
            foreach (var g in Engine.objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.asset && !g.ddol) Engine.DestroyNow(g);
            active = index;
            EngineHost.Build(scenes[index].build);
        }
        finally { loading = false; }
    }
}
