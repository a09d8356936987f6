/*
 * Keeps a character's ragdoll dormant until ActivateRagdoll is called. Awake makes every limb
 * kinematic with its collider off and swaps each CharacterJoint for a CharacterJointDisabler that
 * holds its settings; it also turns off gravity and the collider on the root body. Activation
 * reverses all of this and rebuilds the joints.
 */
using UnityEngine;
using System.Collections.Generic;

public class RagdollEnabler : MonoBehaviour
{
	private List<CharacterJointDisabler> _jointDisablers;

	void Awake ()
	{
		foreach (Rigidbody rb in GetComponentsInChildren<Rigidbody>())
		{
			// Continuous dynamic detection keeps fast-moving limbs from passing through thin
			// colliders.
			rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		}

		CharacterJoint[] joints = gameObject.transform.GetComponentsInChildren<CharacterJoint>();
		_jointDisablers = new List<CharacterJointDisabler>();
		for (int i = 0; i < joints.Length; i++)
		{
			// Each joint object must carry its own Collider and Rigidbody, or these lines throw.
			joints[i].GetComponent<Collider>().enabled = false;
			joints[i].GetComponent<Rigidbody>().isKinematic = true;
			CharacterJointDisabler jointDisabler = joints[i].gameObject.AddComponent<CharacterJointDisabler>();
			jointDisabler.CopyValuesAndDestroyJoint(joints[i]);
			_jointDisablers.Add(jointDisabler);
		}

		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<Collider>().enabled = false;
	}


	public Rigidbody ActivateRagdoll()
	{
		GetComponent<Rigidbody>().useGravity = true;
		GetComponent<Collider>().enabled = true;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

		for (int i = 0; i < _jointDisablers.Count; i++)
		{
			_jointDisablers[i].GetComponent<Collider>().enabled = true;
			_jointDisablers[i].GetComponent<Rigidbody>().isKinematic = false;
			_jointDisablers[i].CreateJointAndDestoryThis();
		}

		return GetComponent<Rigidbody>();
	}
}
