/// <summary>
/// A ranged weapon adding nothing to its RangedWeapon base.
/// </summary>
public class Pistol : RangedWeapon
{
}
