/*
 * Spawns enemies at random spawn points, with each enemy's prefab chosen from the player's level
 * shifted by an offset. On enable, seven looping coroutines each wait their band's repeat time and
 * roll against the band's rate. On a hit, the band spawns one enemy with a random offset from its
 * range. StartEventCoroutine runs a separate one-shot event of four warned waves in sequence, and
 * clears isEventSpawn at the end so another event can start. Disabling stops every coroutine and
 * clears the flag, and re-enabling restarts the bands but not the event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    /// <summary>
    /// Yielding a nested IEnumerator makes Unity run it to completion before continuing, so the
    /// four waves run strictly one after another. Each wave takes about two seconds, so an event
    /// lasts roughly eight.
    /// </summary>
    private IEnumerator EvSpawn1st()
    {
        yield return EventSpawn1St();
        yield return EventSpawn2nd();
        yield return EvSpawn2nd();
    }

    private IEnumerator EvSpawn2nd()
    {
        yield return EventSpawn3rd();
        yield return EventSpawn4th();
        // The flag is cleared only after the fourth wave, so StartEventCoroutine ignores calls
        // until the whole event has finished.
        isEventSpawn = false;
    }

    /// <summary>
    /// The wave enumerator is returned rather than run here; nothing happens until a coroutine
    /// yields or starts it.
    /// </summary>
    public IEnumerator EventSpawn1St()
    {
        return EventWave(EvSpawnDown1_2);
    }

    public IEnumerator EventSpawn2nd()
    {
        return EventWave(EvSpawnSameLevel);
    }

    public IEnumerator EventSpawn3rd()
    {
        return EventWave(EvSpawnUp1_2);
    }

    public IEnumerator EventSpawn4th()
    {
        return EventWave(EvSpawnUp3_4);
    }

    private IEnumerator DownTo5_7()
    {
        // Each band method pairs one band's inspector repeat time and rate with that band's spawn
        // method.
        return Band(DownTo_5_7_Repeat, DownTo_5_7_Rate, R_DownTo_5_7_Spawn);
    }

    private IEnumerator DownTo3_4()
    {
        return Band(DownTo_3_4_Repeat, DownTo_3_4_Rate, R_DownTo_3_4_Spawn);
    }

    private IEnumerator DownTo1_2()
    {
        return Band(DownTo_1_2_Repeat, DownTo_1_2_Rate, R_DownTo_1_2_Spawn);
    }

    private IEnumerator SameLevel()
    {
        return Band(SameLevelRepeat, sameLevelRate, SameLevelSpawn);
    }

    private IEnumerator UpTo1_2()
    {
        return Band(UpTo_1_2_Repeat, UpTo_1_2_Rate, R_UpTo_1_2_Spawn);
    }

    private IEnumerator UpTo3_4()
    {
        return Band(UpTo_3_4_Repeat, UpTo_3_4_Rate, R_UpTo_3_4_Spawn);
    }

    private IEnumerator UpTo5_7()
    {
        return Band(UpTo_5_7_Repeat, UpTo_5_7_Rate, R_UpTo_5_7_Spawn);
    }

    [SerializeField]
    private GameObject PopupWarning;

    [SerializeField]
    [Header("Script")]
    private PopupManager popupManager;

    [SerializeField]
    private PlayerStatsSO playerStats;

    [SerializeField]
    private GameManager gameManager;

    [SerializeField]
    [Header("List Object")]
    private List<GameObject> enemyPrefabs;

    [SerializeField]
    [Header("Spawn Position")]
    private GameObject[] listSpawnPoint;

    private GameObject randomObj;

    private float spawnRepeatBelow;

    private Vector2 belowLevelPos;

    private float spawnTimeBelow;

    private Vector2 randomPosSameLevel;

    private float spawnTimeSameLevel;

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

    private bool isEventSpawn;

    private int sameLevel;

    /// <summary>
    /// Shared by all bands, but each band writes it and reads it in the same step on the main
    /// thread, so the bands do not disturb each other's rolls.
    /// </summary>
    private float randomChange;

    private float minRate;

    private float maxRate;

    private int randomLevel;

    private int totalLevel;

    private Coroutine eventSpawn;

    private void OnEnable()
    {
        quaternion = Quaternion.identity;
        // Each call starts seven new loops alongside any that are already running.
        SpawnRepeating();
    }

    private void OnDisable()
    {
        // This also ends an event in progress, and its wave may then never reach HideWarningSign.
        // Clearing the flag matters because EvSpawn2nd would otherwise never reset it.
        StopAllCoroutines();
        isEventSpawn = false;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void StartEventCoroutine()
    {
        // Only one event run at a time; eventSpawn keeps its handle.
        if (isEventSpawn)
        {
            return;
        }
        isEventSpawn = true;
        eventSpawn = StartCoroutine(EvSpawn1st());
    }

    private void ShowWarningSign()
    {
        PopupWarning.SetActive(true);
    }

    private void HideWarningSign()
    {
        PopupWarning.SetActive(false);
    }

    private void EvSpawnDown1_2()
    {
        // The event waves reuse the band spawn methods, so each event wave spawns a single enemy.
        R_DownTo_1_2_Spawn();
    }

    private void EvSpawnSameLevel()
    {
        SameLevelSpawn();
    }

    private void EvSpawnUp1_2()
    {
        R_UpTo_1_2_Spawn();
    }

    private void EvSpawnUp3_4()
    {
        R_UpTo_3_4_Spawn();
    }

    public void SpawnRepeating()
    {
        StartCoroutine(DownTo5_7());
        StartCoroutine(DownTo3_4());
        StartCoroutine(DownTo1_2());
        StartCoroutine(SameLevel());
        StartCoroutine(UpTo1_2());
        StartCoroutine(UpTo3_4());
        StartCoroutine(UpTo5_7());
    }

    private void BelowLevelPos()
    {
    }

    private void R_DownTo_5_7_Pos()
    {
        DownTo_5_7_Pos = RandomSpawnPoint();
    }

    private void R_DownTo_5_7_Spawn()
    {
        R_DownTo_5_7_Pos();
        // Random.Range with int arguments excludes the maximum, so the offset is -5, -6 or -7.
        SpawnEnemy(-UnityEngine.Random.Range(5, 8), DownTo_5_7_Pos);
    }

    private void R_DownTo_3_4_Pos()
    {
        DownTo_3_4_Pos = RandomSpawnPoint();
    }

    private void R_DownTo_3_4_Spawn()
    {
        R_DownTo_3_4_Pos();
        SpawnEnemy(-UnityEngine.Random.Range(3, 5), DownTo_3_4_Pos);
    }

    private void R_DownTo_1_2_Pos()
    {
        DownTo_1_2_Pos = RandomSpawnPoint();
    }

    private void R_DownTo_1_2_Spawn()
    {
        R_DownTo_1_2_Pos();
        SpawnEnemy(-UnityEngine.Random.Range(1, 3), DownTo_1_2_Pos);
    }

    private void SameLevelPos()
    {
        randomPosSameLevel = RandomSpawnPoint();
    }

    private void SameLevelSpawn()
    {
        SameLevelPos();
        // An offset of 0 picks the prefab at the player's own level index.
        SpawnEnemy(0, randomPosSameLevel);
    }

    private void R_UpTo_1_2_Pos()
    {
        UpTo_1_2_Pos = RandomSpawnPoint();
    }

    private void R_UpTo_1_2_Spawn()
    {
        R_UpTo_1_2_Pos();
        // Positive offsets pick prefabs above the player's level, here +1 or +2.
        SpawnEnemy(UnityEngine.Random.Range(1, 3), UpTo_1_2_Pos);
    }

    private void R_UpTo_3_4_Pos()
    {
        UpTo_3_4_Pos = RandomSpawnPoint();
    }

    private void R_UpTo_3_4_Spawn()
    {
        R_UpTo_3_4_Pos();
        SpawnEnemy(UnityEngine.Random.Range(3, 5), UpTo_3_4_Pos);
    }

    private void R_UpTO_5_7_Pos()
    {
        GreaterThan5_Pos = RandomSpawnPoint();
    }

    private void R_UpTo_5_7_Spawn()
    {
        R_UpTO_5_7_Pos();
        SpawnEnemy(UnityEngine.Random.Range(5, 8), GreaterThan5_Pos);
    }

    /// <summary>
    /// One level band: every repeat time its rate is rolled, and a hit spawns the band's enemy.
    /// </summary>
    private IEnumerator Band(float repeat, float rate, Action spawn)
    {
        while (true)
        {
            // The wait comes before the roll, so the earliest spawn is one full repeat time after
            // enable.
            yield return new WaitForSeconds(repeat);
            randomChange = UnityEngine.Random.value;
            if (randomChange < rate)
            {
                spawn();
            }
        }
    }

    /// <summary>
    /// An event wave: the warning sign shows for two seconds, the wave spawns, the sign hides.
    /// </summary>
    private IEnumerator EventWave(Action spawn)
    {
        ShowWarningSign();
        yield return new WaitForSeconds(2f);
        // The sign hides in the same frame as the spawn, so it stays visible for exactly the
        // two-second wait.
        spawn();
        HideWarningSign();
    }

    private Vector2 RandomSpawnPoint()
    {
        // This needs at least one spawn point. Only the point's x and y are kept, because the
        // position is returned as a Vector2.
        return listSpawnPoint[UnityEngine.Random.Range(0, listSpawnPoint.Length)].transform.position;
    }

    /// <summary>
    /// The enemy prefabs are ordered by level, so the player's level moved by the band's offset
    /// picks the prefab; offsets that leave the list spawn nothing.
    /// </summary>
    private void SpawnEnemy(int levelOffset, Vector2 position)
    {
        // Example: at player level 4, an offset of -5 gives -1 and nothing spawns. An offset of +2
        // gives 6, which spawns only if the list holds at least seven prefabs.
        randomLevel = playerStats.playerLevel + levelOffset;
        totalLevel = enemyPrefabs.Count;
        if (randomLevel < 0 || randomLevel >= totalLevel)
        {
            return;
        }
        randomObj = enemyPrefabs[randomLevel];
        // Every enemy spawns with the identity rotation that OnEnable sets.
        Instantiate(randomObj, position, quaternion);
    }
}
