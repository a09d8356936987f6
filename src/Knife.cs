/// <summary>
/// A melee weapon adding nothing to its MeeleeWeapon base.
/// </summary>
public class Knife : MeeleeWeapon
{
}
