/// <summary>
/// PlayerPrefs keys, stored by name.
/// </summary>
public enum EventKey
{
    CountOpenGame
}
