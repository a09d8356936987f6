/*
 * Stores the player's quality choice in PlayerPrefs, defaulting to 0, and raises OnQualityChanged
 * with the new value every time the value is set.
 */
using UnityEngine;
using System;

public class GTAQualitySettingsParams  {

	const string savedParamName = "QualitySettings";

	public static int SavedQualitySetting 
	{
		get { return PlayerPrefs.GetInt(savedParamName,0); }
		set 
			{ 
				PlayerPrefs.SetInt(savedParamName,value); 
				if (OnQualityChanged != null)
					OnQualityChanged(value);
			}
	}
	public static event Action<int> OnQualityChanged;
}
