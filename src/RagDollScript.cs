/*
 * Keeps all child rigidbodies of an animated character kinematic. Pressing Space hands them to
 * physics and turns the Animator off so it no longer drives the bones.
 */
using UnityEngine;

public class RagdollScript : MonoBehaviour {

    void SetKinematic(bool newValue)
    {
        Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();

        foreach(Rigidbody rb in bodies)
        {
            rb.isKinematic = newValue;
        }
    }
    void Start () {
        SetKinematic(true);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Space))
        {
            SetKinematic(false);
            GetComponent<Animator>().enabled = false;
        }
	}
}
