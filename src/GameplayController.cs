/// <summary>
/// Game-wide flags of the play session.
/// </summary>
public static class GameplayController
{
    /// <summary>
    /// Set once the ad SDK has started.
    /// </summary>
    public static bool _IsLoadAdsSuccess;
}
