/*
 * Spawns the fontan prefab at this position once the FixedJoint is gone, then removes this
 * component.
 */
using UnityEngine;

public class Gidrant : MonoBehaviour {
    public Transform fontan;
    void Start () {
	
	}
	
	void Update () {
        if (GetComponent<FixedJoint>() == null)
        {
            Instantiate(fontan, transform.position, fontan.rotation);

            Destroy(this);
        }
    }
}
