/*
 * Same job as Level but with zero-based levelID: every lookup, the label and the level loaded use
 * levelID + 1, and loading starts on pointer release rather than through the Button's onClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LevelButton : MonoBehaviour, IPointerUpHandler
{
	public int levelID = 0;
	public bool unlocked = false;
	public Sprite unlockImage;
	public Sprite lockImage;
	public bool useStars;
	public Image[] stars;
	public Sprite empty, fill;
	private Text levelLabel;
	void Start()
	{
		levelLabel = GetComponentInChildren<Text>();
		GetLevelInfo();
	}
	void GetLevelInfo()
	{
		// Button 0 is always open; e.g. levelID 2 reads levelStatus3 and shows the label 3.
		if (levelID > 0)
		{
			unlocked = LevelsInfo.GetStatus(levelID + 1) == true ? true : false;
		}
		else
		{
			unlocked = true;
		}
		levelLabel.text = (levelID + 1).ToString();
		levelLabel.enabled = unlocked;
		if (useStars && unlocked == true)
		{
			int pr = LevelsInfo.GetProgress(levelID + 1);
			for (int i = 0; i < 3; i++)
			{
				stars[i].sprite = (i < pr) ? (fill) : (empty);
			}
		}
		else
		{
			foreach (Image item in stars)
			{
				item.enabled = false;
			}
		}
    //Отображаем картинку уровня, была ли она открыта
		GetComponent<Image>().sprite = (unlocked == true) ? (unlockImage) : (lockImage);
	}

	/// <summary>
	/// Pointer release, not onClick, triggers the load; the one-based number levelID + 1 is what
	/// MainMenu and LevelsInfo receive.
	/// </summary>
	public void OnPointerUp(PointerEventData eventData)
	{
		if (unlocked == true)
		{
			MainMenu.Instance.LoadLevel (levelID + 1);
		}
	}
}
