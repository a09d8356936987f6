/*
 * Records its local position and rotation at Start and writes them back every physics step,
 * pinning it to its parent.
 */
using UnityEngine;

public class ForcedSetLocalPosition : MonoBehaviour {

	Quaternion rot;
	Vector3 pos = Vector3.zero;
	
	void Start()
	{
		if (pos == Vector3.zero)
        {
			pos = transform.localPosition;
			rot = transform.localRotation;
		}
	}


	void OnDisable()
	{
		Start ();
	}

	void FixedUpdate () 
	{
		transform.localPosition = pos;
		transform.localRotation = rot;

	}
}
