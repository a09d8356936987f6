/*
 * Scene-wide hub of delegates for car damage, destruction, spawning and car-to-car collisions.
 * Instance is found lazily and cached, and each delegate stays null until something subscribes.
 */
using UnityEngine;

public class TrafficEventMaster : MonoBehaviour 
{
	private static TrafficEventMaster instance;

	public static TrafficEventMaster Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<TrafficEventMaster>();
			}
			return instance;
		}
	}

    public System.Action<CarLife, GameObject> OnCarDamaged;

    public System.Action<CarLife> OnCarDestroyed;

    public System.Action<CarLife> OnCarSpawned;

    public System.Action<CarLife, CarLife> OnCarCollision;

}
