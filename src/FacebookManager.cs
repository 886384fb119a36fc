using UnityEngine;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour
{
    /// <summary>
    /// Initialises the SDK once; if it is already up, only logs an app activation.
    /// </summary>
    void Awake()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback);
        }
        else
        {
            FB.ActivateApp();
        }

    }

    void InitCallback()
    {
        // The callback also runs when initialisation fails, so the state is checked again here.
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            Debug.Log("FACEBOOK INIT SUCCESSFUL!");
        }
        else
            Debug.Log("Failed to Initialize the Facebook SDK");
    }

    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

}
