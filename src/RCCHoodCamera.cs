/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class RCCHoodCamera : MonoBehaviour {

	//	INITIALIZATION.
	void Start () {
		
	}
	
	void Update () {
		
		
		
		
	}


}
