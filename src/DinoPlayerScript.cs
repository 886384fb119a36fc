using UnityEngine;

/// <summary>
/// The dino the player rides: it sets the player's running speed and puts the player back at the
/// start on a restart.
/// </summary>
public class DinoPlayerScript : MonoBehaviour
{
    public static DinoPlayerScript Instance;

    [SerializeField] private PlayerStatsSO playerStats;
    [SerializeField] private float horizontalSpeed = 2f;
    [SerializeField] private Transform player;

    private void Awake()
    {
        Instance = this;
    }

    public void SetHorizontalSpeed()
    {
        playerStats.horizontalSpeed = horizontalSpeed;
    }

    public void Restart()
    {
        player.position = PlayerSpawn.Instance.transform.position;
        SetHorizontalSpeed();
    }
}
