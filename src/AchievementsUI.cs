/*
 * The profile window: ShowProfileWindow fills in the player's level, experience and gold from
 * AchievementsManager and shows it in front through UIManager; its close button, or Escape while
 * it is on top, hides it again.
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

	private Canvas canvas;

	void Awake()
	{
		Instance = this;
		canvas = GetComponent<Canvas>();
		closeButton.onClick.AddListener(Close);
	}

	public void ShowProfileWindow()
	{
		levelText.text = AchievementsManager.CurrentLvl.ToString();
		xpText.text = AchievementsManager.CurrentXP.ToString();
		goldText.text = AchievementsManager.CurrentGold.ToString();
		UIManager.SetToFront(canvas);
		profileWindow.SetActive(true);
	}

	void Close()
	{
		profileWindow.SetActive(false);
		UIManager.Remove(canvas);
	}

	void Update()
	{
		if (profileWindow.activeSelf && UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape))
		{
			Close();
		}
	}
}
