/*
 * Exposes the stage level asset assigned in the inspector as a read-only reference.
 */
using UnityEngine;

public class GetStageStats : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private StageLevelSO stageStats;
    public StageLevelSO StageLevelSO => stageStats;
    #endregion
}
