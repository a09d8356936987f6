// Stand-in for the car controller package: the dashboard, pointed at the car it shows.
using UnityEngine;

public class RCC_DashboardInputs : MonoBehaviour
{
	public RCC_CarControllerV3 currentCarController;
}
