/*
 * Fills the container with LevelButton copies, one per level count that LevelsInfo published,
 * unless a custom grid is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsUI : MonoBehaviour {

	public bool customLevelsGrid = false;
	public LevelButton buttonPrefab;
	public GameObject container;

	void Awake(){
	}

	void Start()
	{
		if (!customLevelsGrid)
		{
			SetupGrid();
		}
	}

	void SetupGrid()
	{
		buttonPrefab.useStars = LevelsInfo.UseStars;
		// Relies on LevelsInfo.Start having set LevelsCount; i = 0 gets name level1 and levelID 0,
		// which LevelButton maps to level 1.
		for (int i = 0; i < LevelsInfo.LevelsCount; i++)
		{
			LevelButton button = Instantiate(buttonPrefab);
			button.transform.SetParent(container.transform, false);
			button.transform.localScale = Vector3.one;
			button.name = "level" + (i+1).ToString();
			button.levelID = i;
		}
	}


}
