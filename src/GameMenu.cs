/*
 * The in-game menu on the HUD. OnEnd shows the end panel with the gold and experience earned and
 * keeps the level's progress, pausing the game like the other panels; a failure counts a death. The
 * replay button hides the panel, resumes the game and raises OnReplaySuccess.
 * Each quest offer from GTAQuestSystem is shown through GTADialogWindow.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
	public static GameMenu Instance;

	public GameObject userPanel;
	public GameObject endPanel;
	public Text goldText;
	public Text xpText;
	public Button replayButton;

	public int Progress;

	public event Action OnReplaySuccess;

	void Awake()
	{
		Instance = this;
		replayButton.onClick.AddListener(Replay);
	}

	void OnEnable()
	{
		GTAQuestSystem.OnQuestAvaibaile += ShowQuest;
	}

	void OnDisable()
	{
		GTAQuestSystem.OnQuestAvaibaile -= ShowQuest;
	}

	public void OnEnd(bool success, int gold, int xp, int progress)
	{
		Progress = progress;
		goldText.text = gold.ToString();
		xpText.text = xp.ToString();
		if (!success)
		{
			DeadController.AddDead();
		}
		endPanel.SetActive(true);
		AppInfo.Instance.Pause = true;
	}

	void Replay()
	{
		endPanel.SetActive(false);
		AppInfo.Instance.Pause = false;
		if (OnReplaySuccess != null)
		{
			OnReplaySuccess();
		}
	}

	void ShowQuest()
	{
		GTADialogWindow.Show(GTAQuestSystem.curQuestName, GTAQuestSystem.curQuestDescr, GTAQuestSystem.curGoldAd, GTAQuestSystem.curXPAd,
			GTAQuestSystem.AcceptQuest, GTAQuestSystem.DeclineQuest);
	}
}
