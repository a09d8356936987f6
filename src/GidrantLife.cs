/*
 * Hydrant that deactivates itself beyond 50 units from the main camera, checked every second. Once
 * its FixedJoint is gone, it schedules the model's removal after 5 seconds and turns on the hose
 * particles.
 */
using UnityEngine;

public class GidrantLife : MonoBehaviour 
{
	FixedJoint _fixedJointGidrant;

	Transform _gidrantModel;

	Transform _gidrantHose;


	void Start () 
	{
		_fixedJointGidrant = GetComponentInChildren<FixedJoint>();

		_gidrantModel = _fixedJointGidrant.transform;

		_gidrantHose = GetComponentInChildren<ParticleSystem>(true).transform;

		InvokeRepeating ("SwitchByDistance", 0, 1f);

	}

	private void SwitchByDistance()
	{
		float dist = Vector3.Distance (this.transform.position, Camera.main.transform.position);

		if (dist > 50f) {
			gameObject.SetActive (false);		
		} else {
			gameObject.SetActive (true);
		}
	}


	void Update () 
	{
		if (_fixedJointGidrant != null)
			return;

		if (_gidrantModel != null) 
		{
			Destroy (_gidrantModel.gameObject, 5);
			// Clearing the reference makes this branch run only once.
			_gidrantModel = null;

			_gidrantHose.gameObject.SetActive(true);
		}
	}
}
