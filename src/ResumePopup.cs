/*
 * Counts down from 3 once a second when shown, then resumes play. It clears the pause flag,
 * restores the time scale from the popup manager's game speed and hides itself, and hiding calls
 * back into the popup manager.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ResumePopup : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private TextMeshProUGUI txtTime;
    private PopupManager popupManager;
    #endregion
    #region Unity Methods
    private void OnEnable()
    {
        // Stored here because OnDisable relies on it; it is set only when the popup is enabled.
        popupManager = PopupManager.Instance;
        StartCoroutine(ChangeText());
    }

    private IEnumerator ChangeText()
    {
        int time = 3;
        while (time > 0)
        {
            txtTime.SetText($"{time}");
            // Real-time waits keep the countdown running while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1);
            time--;
        }

        popupManager.isPause = false;
        Time.timeScale = popupManager.gameSpeed;
        gameObject.SetActive(false);

    }

    private void OnDisable()
    {
        popupManager.IsActive();
    }

    #endregion
}
