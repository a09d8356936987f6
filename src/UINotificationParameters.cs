/*
 * Where a notification sits on the screen and how big it is.
 */
using UnityEngine;

public class UINotificationParameters
{
	public Vector2 anchor;
	public Vector2 size;

	public static readonly UINotificationParameters TopSmall = new UINotificationParameters
	{
		anchor = new Vector2(0.5f, 1f),
		size = new Vector2(600f, 100f)
	};
}
