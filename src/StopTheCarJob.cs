using UnityEngine;

public class StopTheCarJob : MonoBehaviour
{
	public Transform car;
	private Transform curJob;
	private Rigidbody rbCar;

	void Start () {
		CarWayPoint[] otm = FindObjectsOfType<CarWayPoint>();
		CarWayPoint trg = otm[Random.Range(0, otm.Length)];
		curJob = Instantiate(car, trg.transform.position, new Quaternion());
		curJob.LookAt(trg.list_otm[0].transform.position);

		RCC_AICarController ai = curJob.gameObject.AddComponent<RCC_AICarController>();
	    RCC_CarControllerV3 carController = curJob.gameObject.GetComponent<RCC_CarControllerV3>();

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
		
		curJob.GetComponent<Rigidbody> ().velocity = curJob.forward*10;
		curJob.gameObject.AddComponent<IndicateObjOnMap>();

		rbCar = curJob.GetComponent<Rigidbody>();
	}

	void OnDestroy ()
	{
		if(curJob)
			Destroy(curJob.gameObject.GetComponent<IndicateObjOnMap>());
	}

	void Update () 
	{
		if (rbCar.velocity.magnitude < 0.5f && Vector3.Distance(curJob.position, Camera.main.transform.position) < 30)
	    {
	        GetComponent<BaseQuest>().Completed(true);
	        curJob.GetComponent<RCC_AICarController>().enabled = false;
			Destroy (curJob.gameObject, 3);
		}
	}
}
