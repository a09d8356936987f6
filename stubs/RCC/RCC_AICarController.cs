// Stand-in for the car controller package: the AI driver that steers a car toward its target.
using UnityEngine;

public class RCC_AICarController : MonoBehaviour
{
	public Transform target;
	public bool limitSpeed;
	/// <summary>km/h, kept to when limitSpeed is set.</summary>
	public float maximumSpeed = 100f;
	public float nextWaypointPassRadius = 10f;
	/// <summary>Obstacle rays: straight ahead (slows down), 30 degrees aside and 90 degrees aside (steer away).</summary>
	public float tightRayLength = 6f;
	public float wideRayLength = 12f;
	public float sideRayLength = 3f;

	private RCC_CarControllerV3 car;

	void Awake()
	{
		car = GetComponent<RCC_CarControllerV3>();
	}

	void OnEnable()
	{
		car.AIController = true;
	}

	void OnDisable()
	{
		car.gasInput = 0;
		car.steerInput = 0;
	}

	public void SetTarget(Transform newTarget)
	{
		target = newTarget;
	}

	void FixedUpdate()
	{
		if (target == null) target = NearestWayPoint();
		if (target == null) { car.gasInput = 0; return; }

		CarWayPoint wayPoint = target.GetComponent<CarWayPoint>();
		if (wayPoint != null && Vector3.Distance(transform.position, target.position) <= nextWaypointPassRadius)
			target = wayPoint.GetNext().transform;

		Vector3 local = transform.InverseTransformPoint(target.position);
		float angle = Mathf.Atan2(local.x, local.z);
		float steer = angle * Mathf.Rad2Deg / 45f;
		// Fastest speed (km/h) whose full-steer circle still runs through the target: radius = distance / (2 sin angle).
		float sin = Mathf.Abs(angle) > Mathf.PI / 2f ? 1f : Mathf.Max(Mathf.Abs(Mathf.Sin(angle)), 0.01f);
		float turnSpeed = local.magnitude / (2f * sin) * car.steerRate * Mathf.Deg2Rad * 3.6f;
		if (Blocked(30f, wideRayLength)) steer -= 0.5f;
		if (Blocked(-30f, wideRayLength)) steer += 0.5f;
		if (Blocked(90f, sideRayLength)) steer -= 0.3f;
		if (Blocked(-90f, sideRayLength)) steer += 0.3f;
		car.steerInput = Mathf.Clamp(steer, -1f, 1f);

		// Something close ahead, the speed limit reached or too fast for the turn: no gas, so the car slows down.
		bool slow = Blocked(0f, tightRayLength) || limitSpeed && car.speed >= maximumSpeed || car.speed > turnSpeed;
		car.gasInput = slow ? 0f : 1f;
	}

	bool Blocked(float angle, float length)
	{
		Vector3 direction = Quaternion.AngleAxis(angle, transform.up) * transform.forward;
		RaycastHit hit;
		return Physics.Raycast(transform.position + transform.up * 0.5f, direction, out hit, length, Physics.AllLayers, QueryTriggerInteraction.Ignore)
			&& hit.transform.root != transform.root && hit.transform.root != target.root;
	}

	Transform NearestWayPoint()
	{
		Transform best = null;
		foreach (CarWayPoint w in FindObjectsOfType<CarWayPoint>())
			if (best == null || (w.transform.position - transform.position).sqrMagnitude < (best.position - transform.position).sqrMagnitude)
				best = w.transform;
		return best;
	}
}
