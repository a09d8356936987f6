/*
 * Loads scenes by name through SceneManager.LoadSceneAsync, handing the operation to
 * LevelLoadingProgress. Instance is always available: one is made and kept across scenes when none
 * exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
	private static LevelLoader instance;

	public static LevelLoader Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<LevelLoader>();
			}
			if (instance == null)
			{
				instance = new GameObject("LevelLoader").AddComponent<LevelLoader>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	public void LoadLevel(string levelName, bool additive)
	{
		LevelLoadingProgress.async = SceneManager.LoadSceneAsync(levelName, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
		new GameObject().AddComponent<LevelLoadingProgress>();
	}
}
