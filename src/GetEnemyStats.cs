/*
 * Holds an enemy stats asset, readable by others and replaceable at runtime through MyValue.
 */
using UnityEngine;

public class GetEnemyStats : MonoBehaviour
{
    [SerializeField]
    private EnemyStatsSO stats;
    public EnemyStatsSO EnemyStats => stats;

    public void MyValue(EnemyStatsSO value)
    {
        stats = value;
    }
}
