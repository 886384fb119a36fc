/*
 * Holds a text field and player stats; Start and Update are empty.
 */
using TMPro;
using UnityEngine;

public class UpdateExpTotal : MonoBehaviour
{
    TMP_Text text;
    
    [SerializeField] private PlayerStatsSO playerStats;
    void Start()
    {

    }

    void Update()
    {
    }
}
