/*
 * Holds player stats and a game manager, but Start and LateUpdate have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class StackExpCheck : MonoBehaviour
{
    [SerializeField] private PlayerStatsSO playerStats;
    private GameManager gameManager;
    void Start()
    {
            
    }

    void LateUpdate()
    {

    }
}
