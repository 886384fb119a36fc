using UnityEngine;

/// <summary>
/// In-app purchases. Nothing in the game sells anything yet, so remove-ads stays unbought.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public static IAPManager Instance;
    public bool _isIosVersion;

    public bool IsPurchasedRemoveAds { get; private set; }

    private void Awake()
    {
        Instance = this;
        _isIosVersion = Application.platform == RuntimePlatform.IPhonePlayer;
    }
}
