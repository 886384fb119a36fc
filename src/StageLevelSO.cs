using UnityEngine;

/// <summary>
/// The exp a stage level requires.
/// </summary>
[CreateAssetMenu(fileName = "StageLevel")]
public class StageLevelSO : ScriptableObject
{
    public int RequiredExp;
}
