// Keeps a CharacterJoint's settings while the joint is removed, and puts the joint back on demand.
using UnityEngine;

public class CharacterJointDisabler : MonoBehaviour
{
	Rigidbody connectedBody;
	Vector3 anchor;
	Vector3 axis;
	Vector3 swingAxis;

	public void CopyValuesAndDestroyJoint(CharacterJoint joint)
	{
		connectedBody = joint.connectedBody;
		anchor = joint.anchor;
		axis = joint.axis;
		swingAxis = joint.swingAxis;
		Destroy(joint);
	}

	public void CreateJointAndDestoryThis()
	{
		CharacterJoint joint = gameObject.AddComponent<CharacterJoint>();
		joint.connectedBody = connectedBody;
		joint.anchor = anchor;
		joint.axis = axis;
		joint.swingAxis = swingAxis;
		Destroy(this);
	}
}
