using TMPro;
using UnityEngine;

public class BomBoostText : MonoBehaviour
{
    GameManager gameManager;
    TMP_Text TMP_Text;

    void Start()
    {
    }

    void Update()
    {
        // The value is read from gameManager every frame, so gameManager must be set before Update
        // first runs.
        int value = gameManager.bomBoostText;
    }
}
