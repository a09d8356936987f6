/*
 * The profile window: ShowProfileWindow fills in the player's level, experience and gold from
 * AchievementsManager and opens it; its close button hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsUI : MonoBehaviour
{
	public static AchievementsUI Instance;

	public GameObject profileWindow;
	public Text levelText;
	public Text xpText;
	public Text goldText;
	public Button closeButton;

	void Awake()
	{
		Instance = this;
		closeButton.onClick.AddListener(() => profileWindow.SetActive(false));
	}

	public void ShowProfileWindow()
	{
		levelText.text = AchievementsManager.CurrentLvl.ToString();
		xpText.text = AchievementsManager.CurrentXP.ToString();
		goldText.text = AchievementsManager.CurrentGold.ToString();
		profileWindow.SetActive(true);
	}
}
