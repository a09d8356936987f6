/*
 * Spawns a car at a random CarWayPoint and hands it to the RCC AI with set speed and sensor
 * limits. The car is pushed forward and marked on the minimap. The quest succeeds once that car
 * moves slower than 0.5 within 30 units of the main camera. Its AI is then switched off and the
 * car is removed after 3 seconds.
 */
using UnityEngine;

public class StopTheCarJob : MonoBehaviour
{
	public Transform car;
	private Transform jobCar;
	private Rigidbody rbCar;

	void Start () {
		CarWayPoint[] otm = FindObjectsOfType<CarWayPoint>();
		// Needs at least one CarWayPoint. The integer upper bound of Random.Range is exclusive, so
		// any index drawn is valid.
		CarWayPoint trg = otm[Random.Range(0, otm.Length)];
		jobCar = Instantiate(car, trg.transform.position, new Quaternion());
		// The car faces the first entry of the waypoint's list_otm, so that list must not be
		// empty.
		jobCar.LookAt(trg.list_otm[0].transform.position);

		RCC_AICarController ai = jobCar.gameObject.AddComponent<RCC_AICarController>();
	    RCC_CarControllerV3 carController = jobCar.gameObject.GetComponent<RCC_CarControllerV3>();

		carController.canControl = true;
		ai.limitSpeed = true;
		ai.maximumSpeed = 100;
		ai.nextWaypointPassRadius = 3;
		ai.sideRayLength = 3;
		ai.tightRayLength = 5;
		ai.wideRayLength = 5;

		ai.SetTarget(trg.transform);
		if (!carController.engineRunning)
			StartCoroutine(carController.StartEngine ());
		
		// Gives the car an initial forward velocity of 10.
		jobCar.GetComponent<Rigidbody> ().velocity = jobCar.forward*10;
		jobCar.gameObject.AddComponent<IndicateObjOnMap>();

		rbCar = jobCar.GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Removing the marker through its OnDestroy frees the MiniMapMark it held.
	/// </summary>
	void OnDestroy ()
	{
		if(jobCar)
			Destroy(jobCar.gameObject.GetComponent<IndicateObjOnMap>());
	}

	void Update () 
	{
		if (rbCar.velocity.magnitude < 0.5f && Vector3.Distance(jobCar.position, Camera.main.transform.position) < 30)
	    {
	        // Completed destroys this object, which also runs OnDestroy above.
	        GetComponent<BaseQuest>().Completed(true);
	        jobCar.GetComponent<RCC_AICarController>().enabled = false;
			Destroy (jobCar.gameObject, 3);
		}
	}
}
