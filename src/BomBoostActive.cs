using UnityEngine;

public class BomBoostActive : MonoBehaviour
{
    GameManager gameManager;
    PopupManager popupManager;

    void Start()
    {
        gameManager = GameManager.Instance;
        popupManager = PopupManager.Instance;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // A pickup counts only for the player's tag and only while no popup is active. popupManager
        // must be set before the first trigger.
        if (collision.CompareTag(GameConstants.TAG_PLAYER) && popupManager.activePopup == null)
        {
            gameObject.SetActive(false);
            Invoke(nameof(DelayPopup), 3f);
        }
    }

    private void DelayPopup()
    {
        gameManager.bomBoostText++;
        popupManager.ActiveBomBoost();
    }
}
