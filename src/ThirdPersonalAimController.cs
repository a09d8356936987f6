/*
 * A plain class, not a component, that turns the spine and shoulder bones toward an aim point
 * given in fire-spot local space. The offsets build up across ManualUpdate calls and are applied
 * in world space around the owner's up and right axes, on top of the bones' current pose.
 */
using UnityEngine;


public class ThirdPersonalAimController
{
	Transform _boneSpine;
	Transform _boneLeftShoulder;
	Transform _boneRightShoulder;
	Transform _transform;
	
	float _curSpineAngleOffset;
	float _curShouldersAngleOffset;
	
	public ThirdPersonalAimController(Animator animator , Transform thisTrans)
	{
		_boneSpine		 = animator.GetBoneTransform(HumanBodyBones.Spine);
		_boneLeftShoulder  = animator.GetBoneTransform(HumanBodyBones.LeftShoulder);
		_boneRightShoulder = animator.GetBoneTransform(HumanBodyBones.RightShoulder);
		
		_transform = thisTrans;
	}
	public void ManualUpdate(Vector3 pointRelativeFireSpot)
	{
		// A zero point resets both offsets and leaves the bones untouched this call.
		if(pointRelativeFireSpot == Vector3.zero)
		{
			_curSpineAngleOffset = 0;
			_curShouldersAngleOffset = 0;
		}
		else
		{
			pointRelativeFireSpot.Normalize();
			// After normalizing, x is in -1 to 1, so each call turns at most 10 degrees more. For
			// example, x 0.5 adds 5 degrees per call until the 90-degree clamp.
			_curSpineAngleOffset += pointRelativeFireSpot.x*10;
			_curSpineAngleOffset = Mathf.Clamp(_curSpineAngleOffset, -90, 90); 
			
			_boneSpine.Rotate(_transform.up, _curSpineAngleOffset, Space.World);
			
			
			// A point above the fire spot (positive y) lowers the offset, clamped to plus or minus
			// 60 degrees for both shoulders.
			_curShouldersAngleOffset -= pointRelativeFireSpot.y*10;
			
			_curShouldersAngleOffset = Mathf.Clamp(_curShouldersAngleOffset, -60, 60); 
			
			_boneLeftShoulder.Rotate(_transform.right, _curShouldersAngleOffset, Space.World);
			_boneRightShoulder.Rotate(_transform.right, _curShouldersAngleOffset, Space.World);
		}
	}
	
}
