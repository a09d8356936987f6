// Stand-in for the car controller package: its shared settings (the enter/exit key).
using UnityEngine;

public class RCC_Settings
{
	public static readonly RCC_Settings Instance = new RCC_Settings();

	public KeyCode enterExitVehicleKB = KeyCode.E;
}
