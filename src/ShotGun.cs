/// <summary>
/// A RangedWeapon subtype adding no members; all behavior is inherited unchanged.
/// </summary>
public class ShotGun : RangedWeapon
{
}
