/*
 * Stores each level's lock status and star count in PlayerPrefs under keys levelStatusN and
 * levelProgressN, and on Start copies its inspector settings into static fields that MainMenu,
 * LevelsUI and Stars read. Unless a custom grid is chosen it builds one Level button per level.
 * LoadLevel remembers the index, starts an async scene load and spawns a LevelLoadingProgress
 * object to display it; GetCurrentLevel returns that index or parses it from the active scene
 * name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; //Для работы с разными сценами

//Скрипт для закрытия/открытия уровней
public class LevelsInfo : MonoBehaviour
{
	public bool hasLevels = false;
  /*Если bool true - объявленная ниже переменная OnlyOneLvlsScene устанавливается в true*/ 
	public bool onlyOneLvlsScene = false;
  
	/// <summary>
	/// Static mirrors are only filled in when some LevelsInfo runs Start; before that they keep
	/// their defaults.
	/// </summary>
	public static bool HasLevels;

  //int Количество уровней
	public int levelsCount;
	public static int LevelsCount;
  
	public bool customLevelsGrid = false;
  
	public bool useStars;
	public static bool UseStars;
  
  //Текущий уровень
	private static int currentLevel;
  
  //Кнопка открытия левела
	public Level buttonPrefab;
  
	public GameObject container;

	static LevelsInfo inst;

	private static bool OnlyOneLvlsScene = false;

	void Start()
	{
		inst = this;

    /*Устанавливаем количество уровней и их статус сразу при запуске игровой сцены*/
		LevelsCount = levelsCount;
		HasLevels = hasLevels;

		// Example: with 5 scenes in the build, levelsCount 7 exceeds 6, so both copies drop to 4.
		if (!onlyOneLvlsScene && LevelsCount > Application.levelCount + 1)
		{
			Debug.LogError("ERROR: 'LevelsCount > Application.levelCount + 1'");
			levelsCount = LevelsCount = Application.levelCount - 1;
		}
		OnlyOneLvlsScene = onlyOneLvlsScene;
		UseStars = useStars;
		if (!customLevelsGrid)
		{
			SetupGrid();
		}
	}

	void SetupGrid()
	{
		buttonPrefab.useStars = useStars;
		// IDs run 1 to levelsCount; useStars is set on the prefab before Instantiate so every copy
		// inherits it.
		for (int i = 1; i <= levelsCount; i++)
		{
			Level button = Instantiate(buttonPrefab);
			button.transform.SetParent(container.transform, false);
			button.transform.localScale = Vector3.one;
			button.name = "level" + i.ToString();
			button.levelID = i;
		}
	}

	public static bool GetStatus(int levelID)
	{
		// Status is kept as the strings "true" or "false"; a missing key reads "false", so a level
		// never unlocked is locked.
		string levelString = "levelStatus" + levelID.ToString();
		//Статус - открыт
		if (PlayerPrefs.GetString(levelString, "false") == "true")
		{
			return true;
		}
    //Статус - закрыт
		return false;
	}

  //Доступ к статистике уровня по индексу
	public static int GetProgress(int levelID)
	{
		string levelString = "levelProgress" + levelID.ToString();
		// A level with no saved progress reports 0 stars.
		return PlayerPrefs.GetInt(levelString, 0);
	}
	public static void SetStatus(int levelID, bool unlocked)
	{
		string unlock = (unlocked == true) ? ("true") : ("false");
		PlayerPrefs.SetString("levelStatus" + levelID, unlock);
		// Save writes PlayerPrefs out right after each change.
		PlayerPrefs.Save();
	}
	public static void SetProgress(int levelID, int progress)
	{
		PlayerPrefs.SetInt("levelProgress" + levelID.ToString(), progress);
		PlayerPrefs.Save();
	}

	public static int GetCurrentLevel()
	{
    /*В случае если устанавливается только одна сцена*/
		if (OnlyOneLvlsScene)
		{
			return currentLevel;
		}
		int curLevel;
		// Expects names like "Level7", giving 7; text after the first five characters that does
		// not parse leaves curLevel at 0.
		int.TryParse(SceneManager.GetActiveScene().name.Substring(5), out curLevel);
		return curLevel;
	}

	public static void LoadLevel(int level_index)
	{
		// Static, so the index survives the scene change and GetCurrentLevel can return it in
		// single-scene mode.
		currentLevel = level_index;
		// Index 0 loads build scene 0; in single-scene mode every level loads "Level1" and
		// currentLevel tells them apart.
		if (level_index == 0)
		{
			LevelLoadingProgress.async = SceneManager.LoadSceneAsync (0);
		}
		else if (OnlyOneLvlsScene)
		{
      //Загрузка сцены
			LevelLoadingProgress.async = SceneManager.LoadSceneAsync("Level1");
		}
		else
		{
			LevelLoadingProgress.async = SceneManager.LoadSceneAsync("Level" + level_index);
		}
		// The new object's LevelLoadingProgress.Update reports the operation just stored in its
		// static field.
		GameObject  go = new GameObject ();
		go.AddComponent <LevelLoadingProgress>();
	}
}
