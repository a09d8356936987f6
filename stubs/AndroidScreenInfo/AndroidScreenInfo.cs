// Stand-in for the Android screen-info plugin: the display density (dots per inch over 160).
using UnityEngine;

public static class AndroidScreenInfo
{
	public static float Density
	{
		get { return Screen.dpi / 160f; }
	}
}
