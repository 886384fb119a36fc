/*
 * Shows GameManager's bomb boost count in the attached TextMeshPro text and rewrites it every
 * frame.
 */
using TMPro;
using UnityEngine;

public class BomBoostText : MonoBehaviour
{
    GameManager gameManager;
    TMP_Text TMP_Text;

    void Start()
    {
        gameManager = GameManager.Instance;
        TMP_Text = GetComponent<TMP_Text>();
    }

    void Update()
    {
        TMP_Text.text = gameManager.bomBoostText.ToString();
    }
}
