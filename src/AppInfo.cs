/*
 * Application-wide settings, always available through Instance (one is made and kept across
 * scenes when none exists, and schedules a push reminder for a day later): the pause flag that
 * drives Time.timeScale, the saved sound and music volumes, the links, and proVersion, which is
 * always false.
 */
using UnityEngine;

public class AppInfo : MonoBehaviour
{
	public string AppUrl = "https://example.com/app";
	public string FacebookPublicUrl = "https://example.com/community";
	public string AccountUrl = "https://example.com/developer";

	private static AppInfo instance;

	public static AppInfo Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<AppInfo>();
			}
			if (instance == null)
			{
				instance = new GameObject("AppInfo").AddComponent<AppInfo>();
				DontDestroyOnLoad(instance.gameObject);
				new PushNotification(new[] { XLocalization.Get("idPushComeBack"), XLocalization.Get("idPushNewJobs") }, 86400);
			}
			return instance;
		}
	}

	/// <summary>
	/// The paid version is never owned: nothing sells it.
	/// </summary>
	public bool proVersion
	{
		get { return false; }
	}

	public bool Pause
	{
		get { return Time.timeScale == 0f; }
		set { Time.timeScale = value ? 0f : 1f; }
	}

	public float SoundVolume
	{
		get { return PlayerPrefs.GetFloat("SoundVolume", 1f); }
		set { PlayerPrefs.SetFloat("SoundVolume", value); PlayerPrefs.Save(); }
	}

	public float MusicVolume
	{
		get { return PlayerPrefs.GetFloat("MusicVolume", 1f); }
		set { PlayerPrefs.SetFloat("MusicVolume", value); PlayerPrefs.Save(); }
	}
}
