/*
 * Exposes the player stats asset assigned in the inspector as a read-only reference.
 */
using UnityEngine;

public class GetPlayerStats : MonoBehaviour
{
    [SerializeField]
    private PlayerStatsSO playerStats;
    public PlayerStatsSO PlayerStats => playerStats;
}
