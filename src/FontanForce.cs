/*
 * Snaps onto ground found within 1 unit below at Start. After that, each physics step gives an
 * upward impulse of 1000 to any rigidbody root hit within 2 units above.
 */
using UnityEngine;

public class FontanForce : MonoBehaviour 
{

	void Start () 
	{
		RaycastHit hit;
		if (Physics.Raycast (transform.position, Vector3.down, out hit, 1f) ) 
		{
			transform.position = hit.point;
		}

	}

	void FixedUpdate () 
	{

		RaycastHit hit;
		if (Physics.Raycast (transform.position, Vector3.up, out hit, 2f) ) 
		{
			if (hit.collider.transform.root.GetComponent<Rigidbody> ()) 
			{
				hit.collider.transform.root.GetComponent<Rigidbody> ().AddForceAtPosition( Vector3.up*1000f, hit.point, ForceMode.Impulse);
			}
		}
	}
}
