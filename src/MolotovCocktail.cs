/// <summary>
/// A throwing weapon adding nothing to its ThrowingWeapon base.
/// </summary>
public class MolotovCocktail : ThrowingWeapon
{
}
