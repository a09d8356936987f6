// Stand-in for the in-app store: the store is on, and nothing is ever bought through it.
public class Shop
{
	public static readonly Shop Instance = new Shop();

	public bool useShop = true;
}
