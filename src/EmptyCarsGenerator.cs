/*
 * Parked-car generator that spawns and hides every prefab at Start. Each car it spawns gets the
 * number returned by the base spawn as its StayCar ID and is announced through
 * TrafficEventMaster.OnCarSpawned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

 public class EmptyCarsGenerator: Generator
{
	protected override void Start()
	{
		base.Start ();

		SpawnAndHideAllObjects (prefabs);
	}



	protected override Transform SpawnNewObject(Transform point,out bool isInstance) 
	{
		int num_car;
		Transform new_car = base.SpawnNewObject (point,out num_car, out isInstance);
		new_car.gameObject.GetComponent<StayCar>().ID= num_car;


		// Requires a TrafficEventMaster in the scene. The null check lets spawning go on when
		// nobody has subscribed.
		if (TrafficEventMaster.Instance.OnCarSpawned != null) {
			TrafficEventMaster.Instance.OnCarSpawned (new_car.GetComponent<CarLife>());
		} 


		return new_car;
	}

	protected override IEnumerator SpawnObjects() {

		
		return base.SpawnObjects ();
	}

	public override void StartGenerate() {

		base.StartGenerate ();
	}

	public override void StopGenerate() {

		base.StopGenerate ();
	}

}
