/*
 * Keeps the list of stage level assets and copies the exp that the requested level needs, plus a
 * flag marking the stage finished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageController : MonoBehaviour
{
    #region Variables           
    public static StageController Instance { get; private set;}
    [SerializeField]
    private List<StageLevelSO> stageLevels;
    public int currentStage;
    public int requiredExp;
    public float minX;
    public float maxX;
    public float minZ;
    public float maxZ;
    public bool isFinish;
    #endregion
    #region Unity Method
    private void Awake()
    {
        // Set in Awake, so the last instance to wake becomes the shared one.
        Instance = this;
    }
    #endregion
    #region Sttage Methods
    public void LevelUp(int level)
    {
        // The level indexes the list directly; a level outside it throws
        // ArgumentOutOfRangeException.
        requiredExp = stageLevels[level].RequiredExp;
    }

    public void SetIsWhichStageEqualsFinish()
    {
        // Only sets the flag to true; nothing here resets it.
        isFinish = true;
    }
    #endregion
}
