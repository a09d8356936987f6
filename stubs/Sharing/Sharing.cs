// Stand-in for the social sharing service: a share is written through Debug.Log.
using UnityEngine;

public class Sharing
{
	public static readonly Sharing Instance = new Sharing();

	public void FBShare(string text)
	{
		Debug.Log("Sharing: " + text);
	}
}
