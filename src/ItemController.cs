/*
 * Spawns a random item prefab at a random spawn point on a repeating timer that starts from Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemController : MonoBehaviour
{
    [SerializeField] List<GameObject> itemPrefabs;
    [SerializeField] PlayerStatsSO playerStats;
    [SerializeField] GameObject[] listSpawnPoint;
    GameObject randomObj;
    Vector2 randomPos;
    Vector3 scale1;
    Vector3 scale2;
    [SerializeField] float spawnTimeStart;
    [SerializeField] float spawnTimeRepeat;
    Quaternion quaternion;

    void Start()
    {
        Spawn();
    }

    public void Spawn()
    {
        // With start 2 and repeat 5, items appear at 2, 7 and 12 seconds, and each extra Spawn
        // call adds a second schedule.
        InvokeRepeating(nameof(SpawnObj), spawnTimeStart, spawnTimeRepeat);
    }

    void RandomPos()
    {
        // The int overload of Random.Range excludes its maximum, so any spawn point can be picked.
        randomPos = listSpawnPoint[Random.Range(0, listSpawnPoint.Length)].transform.position;
    }

    void SpawnObj()
    {
        RandomPos();
        randomObj = itemPrefabs[Random.Range(0, itemPrefabs.Count)];
        Instantiate(randomObj, randomPos, quaternion);
    }
}
