/*
 * Ends the quest with success when the player leaves this trigger area. The area can optionally be
 * centred on the camera at start.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class LiveAreaJob : MonoBehaviour
{
	public bool startCenterInPlayerPos;

	void Start()
	{
		if(startCenterInPlayerPos)
			transform.position = Camera.main.transform.position;
	}

	void OnTriggerExit(Collider c)
	{
		// On foot: the collider's root carries an enabled ThirdPersonUserControl.
		if (c.transform.root.GetComponent<ThirdPersonUserControl>() &&
		    c.transform.root.GetComponent<ThirdPersonUserControl>().enabled)
		{
			GetComponentInParent<BaseQuest>().Completed(true);
		}

        
		// In a car: the RCC camera is enabled and the collider's root is its playerCar, compared
		// by instance ID.
		if (Camera.main.transform.root.GetComponent<RCC_Camera>() &&
            Camera.main.transform.root.GetComponent<RCC_Camera>().enabled && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != null &&
		    Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() == c.transform.root.GetInstanceID())
		{
			GetComponentInParent<BaseQuest>().Completed(true);  
		}
	}
}
