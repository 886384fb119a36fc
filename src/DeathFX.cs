/// <summary>
/// The death effect: like BombFx, it plays its animation once and then removes itself.
/// </summary>
public class DeathFX : BombFx
{
}
