/*
 * Asset holding the player's shared progress and movement values, created from the editor's asset
 * menu.
 */
using UnityEngine;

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
    /// <summary>
    /// Has a private setter, and nothing here assigns it.
    /// </summary>
    public PlayerStatsSO playerStatsSO { get; private set; }
    #region Stack Exp
    public int baseExp;
    public int stackExp;
    public int reduce;
    public PlayerState playerState;
    public bool HasExpStack { get; private set; }
    #endregion
    public float horizontalSpeed;
    public float breakThrough;
    public int rank;
    #endregion

    public float HorizontalSpeed() => horizontalSpeed;

    /// <summary>
    /// Mirrors playerState into HasExpStack, which the StackExp trigger reads.
    /// </summary>
    public void HasExpStackValue()
    {
        HasExpStack = playerState == PlayerState.HaveStackExp;
    }

    /// <summary>
    /// The bar shows the exp earned towards the level total, from 0 to 1.
    /// </summary>
    public float ValueHealthBar()
    {
        // Example: 30 exp of a 120 total gives 0.25; a total of 0 or less returns 0 rather than
        // dividing.
        return playerExpTotal > 0 ? Mathf.Clamp01((float)playerExp / playerExpTotal) : 0f;
    }

    /// <summary>
    /// Sets both the base and the reduction amount to the same value.
    /// </summary>
    public void DefaultValue(int value)
    {
        baseExp = value;
        reduce = value;
    }

    /// <summary>
    /// Adds to breakThrough; DontsurviveBreakThrough subtracts the same way, with no bounds on
    /// either.
    /// </summary>
    public void surviveBreakThrough(float value)
    {
        breakThrough += value;
    }

    public void DontsurviveBreakThrough(float value)
    {
        breakThrough -= value;
    }
}
