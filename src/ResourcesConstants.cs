/// <summary>
/// Paths of the effect prefabs under Resources.
/// </summary>
public static class ResourcesConstants
{
    public const string TEAR_ANIMATION = "FX/TearAnimation";
    public const string BOOMEFFECT = "FX/BoomEffect";
}
