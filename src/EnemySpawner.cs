using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    private IEnumerator EvSpawn1st()
    {
        return null;
    }

    private IEnumerator EvSpawn2nd()
    {
        return null;
    }

    public IEnumerator EventSpawn1St()
    {
        return null;
    }

    public IEnumerator EventSpawn2nd()
    {
        return null;
    }

    public IEnumerator EventSpawn3rd()
    {
        return null;
    }

    public IEnumerator EventSpawn4th()
    {
        return null;
    }

    private IEnumerator DownTo5_7()
    {
        return null;
    }

    private IEnumerator DownTo3_4()
    {
        return null;
    }

    private IEnumerator DownTo1_2()
    {
        return null;
    }

    private IEnumerator SameLevel()
    {
        return null;
    }

    private IEnumerator UpTo1_2()
    {
        return null;
    }

    private IEnumerator UpTo3_4()
    {
        return null;
    }

    private IEnumerator UpTo5_7()
    {
        return null;
    }

    /// <summary>
    /// This is the warning sign that is shown before an event wave and hidden again afterwards.
    /// </summary>
    [SerializeField]
    private GameObject PopupWarning;

    [SerializeField]
    [Header("Script")]
    private PopupManager popupManager;

    [SerializeField]
    private PlayerStatsSO playerStats;

    [SerializeField]
    private GameManager gameManager;

    /// <summary>
    /// Enemy prefabs are chosen from this list according to the level band being spawned.
    /// </summary>
    [SerializeField]
    [Header("List Object")]
    private List<GameObject> enemyPrefabs;

    /// <summary>
    /// Spawn points are picked at random from this array, so an empty array leaves no place to
    /// spawn.
    /// </summary>
    [SerializeField]
    [Header("Spawn Position")]
    private GameObject[] listSpawnPoint;

    private GameObject randomObj;

    private float spawnRepeatBelow;

    private Vector2 belowLevelPos;

    private float spawnTimeBelow;

    private Vector2 randomPosSameLevel;

    private float spawnTimeSameLevel;

    /// <summary>
    /// These are the repeat times for the seven level bands, each band tuned separately, with one
    /// field per band in the same order as the chance fields below.
    /// </summary>
    [SerializeField]
    [Header("Repeat Dice Time")]
    private float DownTo_5_7_Repeat;

    [SerializeField]
    private float DownTo_3_4_Repeat;

    [SerializeField]
    private float DownTo_1_2_Repeat;

    [SerializeField]
    private float SameLevelRepeat;

    [SerializeField]
    private float UpTo_1_2_Repeat;

    [SerializeField]
    private float UpTo_3_4_Repeat;

    [SerializeField]
    private float UpTo_5_7_Repeat;

    private Vector2 randomPosAboveOneLevel;

    private float spawnTimeAboveOneLevel;

    private float spawnRepeatTimeAboveOneLevel;

    private Vector2 DownTo_5_7_Pos;

    private Vector2 DownTo_3_4_Pos;

    private Vector2 DownTo_1_2_Pos;

    private Vector2 UpTo_1_2_Pos;

    private Vector2 UpTo_3_4_Pos;

    private Vector2 GreaterThan5_Pos;

    /// <summary>
    /// These chances are each between 0 and 1. Range only limits values set in the Inspector, so
    /// any value assigned from code is not held to that span.
    /// </summary>
    [SerializeField]
    [Range(0f, 1f)]
    [Header("Change To Spawn/Dice")]
    private float DownTo_5_7_Rate;

    [SerializeField]
    [Range(0f, 1f)]
    private float DownTo_3_4_Rate;

    [SerializeField]
    [Range(0f, 1f)]
    private float DownTo_1_2_Rate;

    [SerializeField]
    [Range(0f, 1f)]
    private float sameLevelRate;

    [SerializeField]
    [Range(0f, 1f)]
    private float UpTo_1_2_Rate;

    [SerializeField]
    [Range(0f, 1f)]
    private float UpTo_3_4_Rate;

    [SerializeField]
    [Range(0f, 1f)]
    private float UpTo_5_7_Rate;

    private Quaternion quaternion;

    /// <summary>
    /// Marks whether an event wave is in progress, kept apart from the regular level-band spawning.
    /// </summary>
    private bool isEventSpawn;

    private int sameLevel;

    private float randomChange;

    private float minRate;

    private float maxRate;

    private int randomLevel;

    private int totalLevel;

    /// <summary>
    /// Keeping the Coroutine handle is what allows this one run to be stopped later with
    /// StopCoroutine, without stopping the other coroutines on this component.
    /// </summary>
    private Coroutine eventSpawn;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void StartEventCoroutine()
    {
    }

    private void ShowWarningSign()
    {
    }

    private void HideWarningSign()
    {
    }

    private void EvSpawnDown1_2()
    {
    }

    private void EvSpawnSameLevel()
    {
    }

    private void EvSpawnUp1_2()
    {
    }

    private void EvSpawnUp3_4()
    {
    }

    public void SpawnRepeating()
    {
    }

    private void BelowLevelPos()
    {
    }

    private void R_DownTo_5_7_Pos()
    {
    }

    private void R_DownTo_5_7_Spawn()
    {
    }

    private void R_DownTo_3_4_Pos()
    {
    }

    private void R_DownTo_3_4_Spawn()
    {
    }

    private void R_DownTo_1_2_Pos()
    {
    }

    private void R_DownTo_1_2_Spawn()
    {
    }

    private void SameLevelPos()
    {
    }

    private void SameLevelSpawn()
    {
    }

    private void R_UpTo_1_2_Pos()
    {
    }

    private void R_UpTo_1_2_Spawn()
    {
    }

    private void R_UpTo_3_4_Pos()
    {
    }

    private void R_UpTo_3_4_Spawn()
    {
    }

    private void R_UpTO_5_7_Pos()
    {
    }

    private void R_UpTo_5_7_Spawn()
    {
    }
}
