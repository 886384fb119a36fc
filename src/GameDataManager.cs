/*
 * Keeps the tutorial on/off flag in PlayerPrefs as 1 or 0. Awake reads it and defaults to on when
 * nothing was saved; Save writes it back and flushes.
 */
using UnityEngine;

/// <summary>
/// Saved game data, kept in PlayerPrefs.
/// </summary>
public class GameDataManager : MonoBehaviour
{
    public static GameDataManager Instance;

    public bool WatchTutorial_on_off;

    private void Awake()
    {
        Instance = this;
        WatchTutorial_on_off = PlayerPrefs.GetInt(nameof(WatchTutorial_on_off), 1) == 1;
    }

    public void Save()
    {
        PlayerPrefs.SetInt(nameof(WatchTutorial_on_off), WatchTutorial_on_off ? 1 : 0);
        PlayerPrefs.Save();
    }
}
