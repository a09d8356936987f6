using UnityEngine;
using System.Collections.Generic;

public class GTAUtility : MonoBehaviour 
{

	public static bool TransformInViewport(Transform t, Camera cam)
	{
		Vector3 pos = cam.WorldToScreenPoint(t.position);

		// In front of the camera?
		if( pos.z > 0.0f			
		// Should be in range across the screens width
		&& pos.x > 0.0f && pos.x < Screen.width
		// Range across screens height
		&& pos.y > 0.0f && pos.y < Screen.height)
		{
			// Is in screen
			return true;
		}

		return false;
	}

	public static bool CheckSpaceIsTaken(Vector3 targetPoint, float radiuse, List<Transform> listTransform)
	{
		float sqrMag = radiuse*radiuse;
		int cnt = listTransform.Count;
		for ( int i = 0; i <cnt; i++)
		{
			if ((targetPoint-listTransform[i].position).sqrMagnitude <= sqrMag )
			{
				return true;
			}
		}
		return false;
	}

}
