/*
 * Lets a character on foot enter a vehicle. Each frame it casts a ray forward, and when the ray
 * hits any part of an RCC_CarControllerV3 while the configured enter key is pressed, it sends that
 * controller an Act message carrying the character's CharacterController object. Start disables
 * the scene's RCC_Camera.
 */
using UnityEngine;

public class RCCEnterExitPlayer : MonoBehaviour {

	bool showGui;
	/// <summary>
	/// Reach of the ray in world units; vehicles farther away than this are ignored.
	/// </summary>
	public float maxRayDistance = 2f;

	void Start () {

		GameObject cam = FindObjectOfType<RCC_Camera>().gameObject;
		cam.SetActive (false);		//	Disable main camera.

	}

	void Update () {

		Vector3 direction = transform.TransformDirection(Vector3.forward);		//	Raycast will casted from character to forward direction.
		RaycastHit hit;		//	RaycastHit output.

		if(Physics.Raycast (transform.position, direction, out hit, maxRayDistance)){		//	Casting ray.

			if(hit.transform.GetComponentInParent<RCC_CarControllerV3>()){		//	Hit vehicle controller.

				showGui = true;		//	Showing GUI.

				if(Input.GetKeyDown(RCC_Settings.Instance.enterExitVehicleKB)){		//	If player pressed key to get in...

					hit.transform.GetComponentInParent<RCC_CarControllerV3>().SendMessage ("Act", GetComponentInParent<CharacterController>().gameObject, SendMessageOptions.DontRequireReceiver);		//	Interact with vehicle function. Activating it.

				}

			}else{

				showGui = false;	//	Not showing GUI.

			}

		}else{

			showGui = false;	//	Not showing GUI.

		}

	}

}
