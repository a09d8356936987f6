/*
 * On a job object of JobsGenerator: completes the job once, when its character has died or when
 * its car has stopped (speed under 0.5) within 30 units of the main camera.
 */
using UnityEngine;

public class CompleteJobByDeathOrStop : MonoBehaviour
{
	CharLife charLife;
	Rigidbody rbCar;

	void Start()
	{
		charLife = GetComponent<CharLife>();
		rbCar = GetComponent<Rigidbody>();
	}

	void Update()
	{
		if (charLife ? charLife.CurrentHealth <= 0 : rbCar.velocity.magnitude < 0.5f && Vector3.Distance(transform.position, Camera.main.transform.position) < 30)
		{
			JobsGenerator.inst.Complete();
			enabled = false;
		}
	}
}
