using System;

/// <summary>
/// A game-wide signal; listeners hear each Dispatch.
/// </summary>
public class GameSignal
{
    public static readonly GameSignal ON_RESUME_GAME_PLAY = new GameSignal();

    public event Action Dispatched;

    public void Dispatch()
    {
        Dispatched?.Invoke();
    }
}
