/*
 * Fills star images up to GameMenu's progress and saves that count for the current level; hides
 * itself when stars are off.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stars : MonoBehaviour
{
	public Image[] stars;
	
	public Sprite empty;
	public Sprite fill;

	void Start()
	{
		if (!LevelsInfo.UseStars)
		{
			gameObject.SetActive(false);
			return;
		}
		int progress = GameMenu.Instance.Progress;
		
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].sprite = i < progress ? fill : empty;
		}
		
		// Saved value is clamped to 0 through stars.Length; e.g. progress 5 with three stars saves
		// 3.
		LevelsInfo.SetProgress(LevelsInfo.GetCurrentLevel(), Mathf.Clamp(progress, 0, stars.Length));
	}
}
