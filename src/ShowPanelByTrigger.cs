/*
 * Opens a panel and pauses the app while an enabled player-controlled character stands inside this
 * trigger. On entry it also sends a gunshop analytics event with the current level and gold. On
 * exit it hides the panel and unpauses.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class ShowPanelByTrigger : MonoBehaviour {
	public Transform panel;
	// Use this for initialization
	void Start () {
		// The panel stays hidden until the first qualifying entry.
		panel.gameObject.SetActive(false);
	}

	void OnTriggerEnter(Collider c)
	{
		// Only a collider whose own object has an enabled ThirdPersonUserControl counts, so AI
		// characters are ignored.
		if(c.GetComponent<ThirdPersonUserControl>() && c.GetComponent<ThirdPersonUserControl>().enabled)
		{
			panel.gameObject.SetActive(true);
			AppInfo.Instance.Pause = true;
			MediatorUnityAnalytics.OpenGunshop(AchievementsManager.CurrentLvl, AchievementsManager.CurrentGold);
		}
	
	}
	void OnTriggerExit(Collider c)
	{
		if(c.GetComponent<ThirdPersonUserControl>() && c.GetComponent<ThirdPersonUserControl>().enabled)
		{
			panel.gameObject.SetActive(false);
			AppInfo.Instance.Pause = false;
		}
	}
}
