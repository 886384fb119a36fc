using UnityEngine;

public static class GameConstants
{
    /// <summary>
    /// The player's tag.
    /// </summary>
    public const string TAG_PLAYER = "user";

    /// <summary>
    /// The game speed of a stopped run.
    /// </summary>
    public const float GameSpeed0 = 0f;

    public static readonly Color GreenColor = new Color(0.2f, 0.8f, 0.2f);
    public static readonly Color RedColor = new Color(0.9f, 0.2f, 0.2f);
}
