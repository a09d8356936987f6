/*
 * Fills a dropdown with Auto, then one entry per project quality level, capped at three and
 * labelled with the mobile names. The selected index is saved as the quality choice. Because Auto
 * sits at index 0, dropdown index n matches the saved value that AutoQualitySettingSystem reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualitySettingsDropDownUI : MonoBehaviour {

	string[] mobileNames = new string[] {"Fast","Simple","Good"};


	void Start () 
	{		
		GetComponent<Dropdown>().options.Add(new Dropdown.OptionData(XLocalization.Get("Auto")));

		for (int i = 0; i < QualitySettings.names.Length; i++) 
		{
			string optinsStr = QualitySettings.names[i];
			// Levels past the third get no entry, so with five project levels the dropdown shows
			// Auto plus three options.
			if(i>=mobileNames.Length)
				break;
			else
				optinsStr = mobileNames[i];

			GetComponent<Dropdown>().options.Add(new Dropdown.OptionData(XLocalization.Get(optinsStr)));
		}
			


		GetComponent<Dropdown>().value = GTAQualitySettingsParams.SavedQualitySetting;
		GetComponent<Dropdown>().onValueChanged.AddListener(ChangeVolue);
		if(GetComponent<Dropdown>().value == 0) 
			GetComponent<Dropdown>().captionText.text = XLocalization.Get("Auto");

	}

	public void ChangeVolue(int i)
	{
		GTAQualitySettingsParams.SavedQualitySetting = i;

		// The analytics event name ends with the chosen index, for example
		// quality_settings_select_2.
		MediatorUnityAnalytics.CustomEvent("quality_settings_select_" + i);

	}




}
