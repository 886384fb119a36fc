using UnityEngine;

/// <summary>
/// Opens the leaderboard a moment after it is asked for.
/// </summary>
public class SparkLeaderboardController : MonoBehaviour
{
    public static SparkLeaderboardController Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void DelayShowLeaderboard()
    {
        Invoke(nameof(ShowLeaderboard), 1f);
    }

    private void ShowLeaderboard()
    {
        PopupManager.Instance.LeaderboardShow();
    }
}
