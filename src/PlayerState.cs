/// <summary>
/// Two states: the player either has stacked exp or has none.
/// </summary>
public enum PlayerState
{
    NotHaveStackExp,
    HaveStackExp
}
