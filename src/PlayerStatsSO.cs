using UnityEngine;

/// <summary>
/// Shared player data asset; field values persist on the asset across scenes.
/// </summary>
[CreateAssetMenu(fileName = "PlayerStats")]
public class PlayerStatsSO : ScriptableObject
{
    #region Variables
    public int playerExp;
    public int playerExpTotal;
    public int playerLevel;
    public int currentPlayerLevel;
    #region Health
    public int health;
    #endregion
    public PlayerStatsSO playerStatsSO { get; private set; }
    #endregion
}
