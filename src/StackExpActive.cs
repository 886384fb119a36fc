/*
 * When an object tagged stackexp touches it, hides that object and, three seconds later, raises
 * PopupManager's stackExpBuffCount and activates the stack-exp buff.
 */
using UnityEngine;

public class StackExpActive : MonoBehaviour
{
    private PopupManager popupManager;

    void OnEnable()
    {
        popupManager = PopupManager.Instance;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("stackexp"))
        {
            collision.gameObject.SetActive(false);
            Invoke(nameof(DelayPopup), 3f);
    
        }

    }
    private void DelayPopup()
    {
        popupManager.stackExpBuffCount++;
        popupManager.ActiveStackExpBuff();
    }
}
