// Stand-in for the LeanTween tweening library: moves and scales objects to a target over time on the frame loop.
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
	public static void move(GameObject gameObject, Vector3 to, float time) { LeanTweenRunner.Add(gameObject.transform, to, time, false); }
	public static void scale(RectTransform rectTransform, Vector3 to, float time) { LeanTweenRunner.Add(rectTransform, to, time, true); }
}

/// <summary>Hidden object that advances the running tweens each frame (scaled time).</summary>
internal class LeanTweenRunner : MonoBehaviour
{
	class Tween { public Transform target; public Vector3 from, to; public float time, elapsed; public bool scale; }

	static LeanTweenRunner runner;
	readonly List<Tween> tweens = new List<Tween>();

	internal static void Add(Transform target, Vector3 to, float time, bool scale)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("LeanTween");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTweenRunner>();
		}
		Vector3 from = scale ? target.localScale : target.position;
		runner.tweens.Add(new Tween { target = target, from = from, to = to, time = time, scale = scale });
	}

	void Update()
	{
		for (int i = tweens.Count - 1; i >= 0; i--)
		{
			Tween t = tweens[i];
			if (t.target == null) { tweens.RemoveAt(i); continue; }
			t.elapsed += Time.deltaTime;
			float k = t.time > 0 ? Mathf.Clamp01(t.elapsed / t.time) : 1f;
			Vector3 value = Vector3.Lerp(t.from, t.to, k);
			if (t.scale) t.target.localScale = value; else t.target.position = value;
			if (k >= 1f) tweens.RemoveAt(i);
		}
	}
}
