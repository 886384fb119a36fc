using UnityEngine;

/// <summary>
/// Holds the height below which a falling player has lost.
/// </summary>
public class GameOverController : MonoBehaviour
{
    public static GameOverController Instance;

    public float height1 = -10f;

    private void Awake()
    {
        Instance = this;
    }
}
