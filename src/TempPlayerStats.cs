using UnityEngine;

/// <summary>
/// Gives the player's base exp before a bite changes it.
/// </summary>
public class TempPlayerStats : MonoBehaviour
{
    public static TempPlayerStats Instance;

    [SerializeField] private PlayerStatsSO playerStats;

    private void Awake()
    {
        Instance = this;
    }

    public int GetTempBaseExp()
    {
        return playerStats.baseExp;
    }
}
