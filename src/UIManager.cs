/*
 * Keeps a static list of canvases ordered by sortingOrder so windows stack: SetToFront raises a
 * canvas above the rest and renumbers all to 0..n-1, Remove drops one and picks the new top after
 * the frame ends, and isTopWindow lets a window check whether it owns input. The instance part
 * shrinks the main panel once to make room for an ad banner while ads can be shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
	private static UIManager instance;
	public static UIManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<UIManager>();
			}
			return instance;
		}
	}
	public RectTransform bannerPanel;
	
	public RectTransform mainPanel;
	public RectTransform background;
	
	public float ScreenSizeDelta
	{
		// Canvas units per screen pixel: a 1920-high canvas on a 960-pixel screen gives 2.
		get { return (canvas.sizeDelta.y / Screen.height);}
	}
	
	private float bannerSizeInDP
	{
		get
		{
			return 50;
		}
	}
	
	public float bannerHeight
	{
		get
		{
			float multiplyer = AndroidScreenInfo.Density;
			
			// 50 dp times density times ScreenSizeDelta; e.g. density 2 and delta 0.5 give 50
			// canvas units.
			return bannerSizeInDP * multiplyer * ScreenSizeDelta;
		}
	}
	
	private RectTransform canvas;
	
	private bool useBanner
	{
		get
		{
			return AdsManager.Instance != null && Application.internetReachability != NetworkReachability.NotReachable && !AppInfo.Instance.proVersion;
		}
	}
	
	private bool isResized = false;
	
	void Awake()
	{
	}
	
	void Start ()
	{
		// The root transform is used as the canvas rect, so ScreenSizeDelta works only after
		// Start.
		canvas = transform.root as RectTransform;
	}
	
	void Update()
	{
		// Resizes once, on the first frame useBanner holds; later changes in reachability are not
		// undone.
		if (useBanner && !isResized)
		{
			// With pivot at the top the main panel shrinks by bannerHeight, and the banner,
			// pivoted at the bottom, takes that height.
			mainPanel.pivot = new Vector2 (0.5f, 1);
			mainPanel.sizeDelta = new Vector2 (0, -bannerHeight);
			bannerPanel.pivot = new Vector2 (0.5f, 0);
			bannerPanel.sizeDelta = new Vector2 (0, bannerHeight);
			isResized = true;
		}
	}

	private static List<Canvas> canvases = new List<Canvas> ();
	private static Canvas topCanvas;
	public static Canvas TopCanvas {
		get {
			return topCanvas;
		}
		private set {
			topCanvas = value;
		}
	}

	public static List<Canvas> Canvases {get{return canvases;}}
	public static void SetToFront (Canvas window)
	{
		// Unity's == null also matches destroyed canvases, so they are dropped here.
		canvases.RemoveAll (x => x == null);
		canvases.TrimExcess ();

		if (canvases.Contains (window) == false)
		{
			canvases.Add (window);
		}

		SortCanvases ();
		// Example: orders 0, 1, 2 with window at 0; it gets 3, the re-sort puts it last and
		// renumbers to 0, 1, 2.
		if (window != canvases [canvases.Count - 1])
		{
			window.sortingOrder = canvases [canvases.Count - 1].sortingOrder + 1;
		}
		SortCanvases ();
		// The always-true match returns the last, highest canvas.
		TopCanvas = canvases.FindLast (x => true);
	}

	private static void SortCanvases ()
	{
		if (canvases.Count > 0)
		{
			canvases.Sort ((x, y) => {
				if (x.sortingOrder > y.sortingOrder)
				{
					return 1;
				} else if (x.sortingOrder < y.sortingOrder)
				{
					return -1;
				}
				return 0;
			});
			
			for (int i = 0; i < canvases.Count; i++)
			{
				// After this, each canvas's sortingOrder equals its list index.
				canvases [i].sortingOrder = i;
			}
		}
	}
	public static bool isTopWindow (Canvas window)
	{
		return window == TopCanvas;
	}

	public static void Remove (Canvas window)
	{
		canvases.Remove (window);
		SortCanvases ();
		// Instance must exist in the scene, since the new top is chosen in a coroutine it runs.
		Instance.StartCoroutine (Instance.GetTopWindow ());
	}

	public IEnumerator GetTopWindow ()
	{
		// Waiting for the frame's end before re-sorting picks up canvases registered later in the
		// same frame.
		yield return new WaitForEndOfFrame ();
		SortCanvases ();
		TopCanvas = canvases.FindLast (x => true);
	}
}
