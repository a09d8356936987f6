/*
 * Shows the percentage of the scene load that LevelsInfo.LoadLevel stores in the static async
 * field, writing it into a label found at Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLoadingProgress : MonoBehaviour {

	Text txtLoading;
	public static AsyncOperation async;

	// Use this for initialization
	void Awake()
	{
		txtLoading = null;
		Text[] texts = FindObjectsOfType<Text>();
		foreach (var text in texts)
		{
			// Only a Text reading exactly "Loading..." at Awake is picked up; the first match
			// wins.
			if (text.text == "Loading...")
			{
				txtLoading = text;
				break;
			}
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if (async != null && async.isDone == false)
		{
			if (txtLoading != null)
			{
				// The cast truncates: progress 0.456 shows "Loading 45%".
				txtLoading.text = "Loading " + (int)(async.progress * 100)+ "%";
			}
		}
	}
}
