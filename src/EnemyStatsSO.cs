using UnityEngine;

/// <summary>
/// An enemy's exp for the player that eats it.
/// </summary>
[CreateAssetMenu(fileName = "EnemyStats")]
public class EnemyStatsSO : ScriptableObject
{
    public int exp;
    public int bonusExp;
    public bool isSuiko;
}
