using UnityEngine;

public class DoubleBuffActive : MonoBehaviour
{
    PopupManager popupManager;

    void Start()
    {
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // This counts only for the "user" tag and only while no popup is active. popupManager must
        // be set before the first trigger.
        if (collision.CompareTag("user") && popupManager.activePopup == null)
        {
        }
    }
}
