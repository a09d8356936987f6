/*
 * Makes a UI image pulse whenever AchievementsManager raises a level-up, and lets other code stop
 * the pulse and hide the image. The panel is subscribed only while enabled. Each level-up reports
 * to analytics and starts the fade coroutine if it is not already running. StopLevelUp ends the
 * coroutine and sets alpha to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BacklightCharacterPanel : MonoBehaviour {

	/// <summary>
	/// Assigned in Start, so it stays null until this panel's first frame has run.
	/// </summary>
	public static BacklightCharacterPanel Instance;
	public Image charPanel;

	Coroutine CurrentCoroutine;
	float constDelta = 0.06f;
	float delta = 0.06f;
	float maxAlpha = 1f;
	float minAlpha = 0.1f;

	void OnEnable ()
	{
		AchievementsManager.OnLevelUp += ChangeLevelUp;
	}
	
	void OnDisable ()
	{
		AchievementsManager.OnLevelUp -= ChangeLevelUp;
	}

	void Start()
	{
		Instance = this;
	}

	public void ChangeLevelUp(int level)
	{
		MediatorUnityAnalytics.LevelUp (AchievementsManager.CurrentLvl);

		// Only one pulse runs at a time, so level-ups that arrive during a pulse do not start
		// extra coroutines.
		if (CurrentCoroutine == null)
		CurrentCoroutine = StartCoroutine (ChangeAlfa ());

	}

	public void StopLevelUp()
	{
		if (CurrentCoroutine != null)
		{
			StopCoroutine (CurrentCoroutine);
			CurrentCoroutine = null;
			charPanel.color = new Color (charPanel.color.r, charPanel.color.g, charPanel.color.b, 0);
		}
	}

	public void Add500Gold()
	{
		AchievementsManager.AddXP (500);
	}

	IEnumerator ChangeAlfa()
	{
		do 
		{
			// Alpha steps by 0.06 each physics step and is clamped to 0..1. For example, going
			// from 0.1 to 1 takes 15 steps, after which delta turns negative. The delta field is
			// not reset by StopLevelUp, so a later pulse starts in the last direction used.
			charPanel.color = new Color (charPanel.color.r, charPanel.color.g, charPanel.color.b, Mathf.Clamp(charPanel.color.a + delta, 0f, 1f));

			if (charPanel.color.a <= minAlpha)
			{
				delta = constDelta;
			}
			if (charPanel.color.a >= maxAlpha)
			{
				delta = -1 * constDelta;
			}
			yield return new WaitForFixedUpdate ();
		} while (true);
	}

    void Update()
    {
    }

}
