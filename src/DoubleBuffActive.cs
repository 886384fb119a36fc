using UnityEngine;

public class DoubleBuffActive : MonoBehaviour
{
    PopupManager popupManager;

    void Start()
    {
        popupManager = PopupManager.Instance;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // This counts only for the player's tag and only while no popup is active. popupManager
        // must be set before the first trigger.
        if (collision.CompareTag(GameConstants.TAG_PLAYER) && popupManager.activePopup == null)
        {
            // As with the stack exp buff, the pickup hides at once and counts three seconds later.
            gameObject.SetActive(false);
            Invoke(nameof(DelayPopup), 3f);
        }
    }

    private void DelayPopup()
    {
        popupManager.ActiveDoubleBuff();
    }
}
