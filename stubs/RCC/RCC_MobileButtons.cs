// Stand-in for the car controller package: the on-screen driving buttons, which keep the list of cars they drive.
using UnityEngine;

public class RCC_MobileButtons : MonoBehaviour
{
	public RCC_CarControllerV3[] carControllers = new RCC_CarControllerV3[0];

	public void GetVehicles()
	{
		carControllers = FindObjectsOfType<RCC_CarControllerV3>();
	}
}
