// Stand-in for the car controller package: the camera rig that follows the player's car.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
	private static RCC_Camera instance;
	public static RCC_Camera Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<RCC_Camera>();
			return instance;
		}
	}

	public Transform playerCar;
	public float distance = 6f;
	public float height = 2f;

	void Awake()
	{
		instance = this;
	}

	public void SetPlayerCar(GameObject car)
	{
		playerCar = car.transform;
	}

	void LateUpdate()
	{
		if (playerCar == null) return;
		transform.position = playerCar.position - playerCar.forward * distance + Vector3.up * height;
		transform.LookAt(playerCar.position + Vector3.up);
	}
}
