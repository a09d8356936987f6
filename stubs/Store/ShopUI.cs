// Stand-in for the in-app store's window: opening it is counted; every product answers unpaid.
using UnityEngine;

public static class ShopUI
{
	public static int shown;

	public static void Show()
	{
		shown++;
		Debug.Log("Store: opened, no product paid");
	}
}
