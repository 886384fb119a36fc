using UnityEngine;

/// <summary>
/// The point the player starts from.
/// </summary>
public class PlayerSpawn : MonoBehaviour
{
    public static PlayerSpawn Instance;

    private void Awake()
    {
        Instance = this;
    }
}
