// Stand-in for the car controller package: the drivable car (engine, inputs, driving its Rigidbody).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(Rigidbody))]
public class RCC_CarControllerV3 : MonoBehaviour
{
	/// <summary>Transforms of the enabled cars.</summary>
	public static List<Transform> listCarControllers = new List<Transform>();

	public bool canControl = true;
	public bool runEngineAtAwake = true;
	public bool engineRunning;
	public bool sleepingRigid;
	public bool AIController;
	public float gasInput;
	public float steerInput;
	/// <summary>Top speed in km/h, acceleration in m/s², turn rate in degrees per second at full steer.</summary>
	public float maxspeed = 160f;
	public float acceleration = 8f;
	public float steerRate = 60f;
	public float engineStartTime = 0.5f;

	private Rigidbody rigid;

	/// <summary>Current speed in km/h.</summary>
	public float speed { get { return rigid.velocity.magnitude * 3.6f; } }

	void Awake()
	{
		rigid = GetComponent<Rigidbody>();
		if (runEngineAtAwake) engineRunning = true;
	}

	void OnEnable()
	{
		if (listCarControllers.Contains(transform)) return;
		int free = listCarControllers.FindIndex(t => t == null);
		if (free >= 0) listCarControllers[free] = transform; else listCarControllers.Add(transform);
	}

	void OnDisable()
	{
		listCarControllers.Remove(transform);
	}

	/// <summary>The first listed car whose squared distance to point is under radius squared, or null.</summary>
	public static Transform CompareDistanceToCar(Vector3 point, float radius)
	{
		foreach (Transform t in listCarControllers)
			if (t != null && (point - t.position).sqrMagnitude < radius * radius) return t;
		return null;
	}

	public IEnumerator StartEngine()
	{
		yield return new WaitForSeconds(engineStartTime);
		engineRunning = true;
	}

	public void KillOrStartEngine()
	{
		if (engineRunning) engineRunning = false;
		else StartCoroutine(StartEngine());
	}

	/// <summary>Sent by RCCEnterExitPlayer: the player gets into this car.</summary>
	void Act(GameObject player)
	{
		if (CarEnterBtn.inst != null)
		{
			if (CarEnterBtn.inst.inCar) return;
			CarEnterBtn.inst.SetTarget(transform);
			CarEnterBtn.inst.OnClick();
			return;
		}
		player.SetActive(false);
		canControl = true;
		sleepingRigid = false;
		if (!engineRunning) StartCoroutine(StartEngine());
		if (RCC_Camera.Instance != null) RCC_Camera.Instance.SetPlayerCar(gameObject);
	}

	void FixedUpdate()
	{
		if (!canControl || !engineRunning) return;
		if (!AIController)
		{
			gasInput = Mathf.Clamp(CrossPlatformInputManager.GetAxis("Vertical"), -1f, 1f);
			steerInput = Mathf.Clamp(CrossPlatformInputManager.GetAxis("Horizontal"), -1f, 1f);
		}
		float dt = Time.fixedDeltaTime;
		Vector3 v = rigid.velocity;
		float forward = Vector3.Dot(v, transform.forward);
		forward = Mathf.MoveTowards(forward, gasInput * maxspeed / 3.6f, acceleration * dt);
		rigid.velocity = transform.forward * forward + Vector3.up * v.y;
		// Turning needs the car to roll: full rate from 2 m/s, reversed when going backwards.
		float turn = steerInput * steerRate * Mathf.Clamp(forward / 2f, -1f, 1f) * dt;
		transform.Rotate(0f, turn, 0f);
	}
}
