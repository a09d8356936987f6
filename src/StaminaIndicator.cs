/*
 * Every 0.1 s, shows the stamina of the active third-person character as the image fill amount.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class StaminaIndicator : MonoBehaviour
{
	Image img;
	ThirdPersonCharacter tpc;

	private void Awake()
	{
		img = GetComponent<Image>();
		InvokeRepeating("Work", 0, 0.1f);
	}

	void Work()
	{
		if (tpc != null)
		{
			img.fillAmount = tpc.staminaParam / tpc.staminaMaxParam;
		}
		else
		{
			foreach (ThirdPersonUserControl t in FindObjectsOfType<ThirdPersonUserControl>())
			{
				if (t != null && t.enabled)
				{
					tpc = t.GetComponent<ThirdPersonCharacter>();
				}
			}
		}
	}
}
