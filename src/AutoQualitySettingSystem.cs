/*
 * Applies the saved quality choice at start and again each time it changes. Choice 0 picks a level
 * from the device's memory and processor count. A choice n above 0 selects quality level n minus
 * 1.
 */
using UnityEngine;

public class AutoQualitySettingSystem : MonoBehaviour {

	void Start () 
	{
		GTAQualitySettingsParams.OnQualityChanged += OnQualityChanged;
		OnQualityChanged(GTAQualitySettingsParams.SavedQualitySetting);
	}

	void OnDestroy()
	{
		GTAQualitySettingsParams.OnQualityChanged -= OnQualityChanged;
	}

	void OnQualityChanged(int i)
	{
		// Clamping to names.Length rather than Length minus 1 still keeps i minus 1 inside the
		// valid level range.
		i = Mathf.Clamp(i,0,QualitySettings.names.Length);

		if(i>0)
			QualitySettings.SetQualityLevel(i-1);
		else
			DoAutoQualite();			
	}

	void DoAutoQualite()
	{		
		// Under 1500 MB of memory or only one level gives level 0. Fewer than 6 cores or at most
		// two levels gives level 1. Otherwise level 2 is used; for example, 3000 MB with 8 cores
		// gives 2.
		if (SystemInfo.systemMemorySize < 1500 || QualitySettings.names.Length == 1)
			QualitySettings.SetQualityLevel(0);
		else if ( SystemInfo.processorCount < 6 || QualitySettings.names.Length <= 2)
			QualitySettings.SetQualityLevel(1);
		else 
			QualitySettings.SetQualityLevel(2);
	}
}
