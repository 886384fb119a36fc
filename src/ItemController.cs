using System.Collections.Generic;
using UnityEngine;

public class ItemController : MonoBehaviour
{
    [SerializeField] List<GameObject> itemPrefabs;
    [SerializeField] PlayerStatsSO playerStats;
    /// <summary>
    /// These are scene objects whose positions serve as spawn locations. The array is assigned in
    /// the inspector.
    /// </summary>
    [SerializeField] GameObject[] listSpawnPoint;
    GameObject randomObj;
    Vector2 randomPos;
    Vector3 scale1;
    Vector3 scale2;
    float spawnTimeStart;
    float spawnTimeRepeat;
    Quaternion quaternion;

    public void Spawn()
    {
    }

    void RandomPos()
    {
    }

    void SpawnObj()
    {
    }
}
