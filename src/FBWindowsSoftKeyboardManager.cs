/*
 * Asks the Facebook SDK to open the soft keyboard, then logs whether the callback reports it open.
 */
using Facebook.Unity;
using UnityEngine;

public class FBWindowsSoftKeyboardManager : MonoBehaviour
{
    /// <summary>
    /// This must be assigned before the callback runs.
    /// </summary>
    public FBWindowsLogsManager Logger;

    public void SetSoftKeyboardOpenButton()
    {
        FB.SetSoftKeyboardOpen(true, CallbackSetSoftKeyboardOpen);
    }

    void CallbackSetSoftKeyboardOpen(ISoftKeyboardOpenResult result)
    {
        Logger.AddLog("CallbackSetSoftKeyboardOpen(), open: " + result.SoftKeyboardIsOpen);
    }
}
