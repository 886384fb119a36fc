using System;

/// <summary>
/// The game's scene loading: it raises OnChangeScene and loads through the engine's SceneManager.
/// </summary>
public static class SceneManager
{
    /// <summary>
    /// Set when the next level may load; the loop-ad notice holds it back.
    /// </summary>
    public static bool isLoadLevel;

    public static Action OnChangeScene;

    public static void LoadScene(int sceneBuildIndex)
    {
        OnChangeScene?.Invoke();
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneBuildIndex);
    }

    public static UnityEngine.SceneManagement.Scene GetActiveScene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene();
    }
}
