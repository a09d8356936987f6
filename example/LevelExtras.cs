// Level1, the extras (built after the player's and the city's parts): the minimap on the HUD holding the city's marks, and the music's crossfade.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Scenes
{
	static void LevelExtras()
	{
		// A 200 x 200 frame: the map image (a 500-unit snapshot, turning with the camera) and the marks kept inside its rim.
		var frame = Build.Image("MiniMap", GameObject.Find("UserPanel").transform);
		frame.rectTransform.sizeDelta = new Vector2(200, 200);
		Build.Ui("MiniMapImage", frame.transform, typeof(RawImage), typeof(MiniMapSpriteController)).GetComponent<RectTransform>().sizeDelta = new Vector2(500, 500);
		var marks = (RectTransform)GameObject.Find("CityMarks").transform;
		marks.SetParent(frame.transform, false);
		marks.anchorMin = Vector2.zero;
		marks.anchorMax = Vector2.one;
		marks.sizeDelta = Vector2.zero;
		foreach (var mark in marks.GetComponentsInChildren<MiniMapMark>()) ((RectTransform)mark.transform).sizeDelta = new Vector2(20, 20);

		GameObject.Find("MMusic").Add<MusicGenerator>(("action", new AudioMixerGroup()), ("no_action", new AudioMixerGroup()));
	}
}
