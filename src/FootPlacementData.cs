// Tells whether a foot is in the air, on the ground or sunk below it, by a short ray down from the foot.
using UnityEngine;

public class FootPlacementData : MonoBehaviour
{
	public float graundDistance = 0.1f;   // how far from the foot the ground still counts as touched
	public int onGraund;                  // 0 in the air, 1 on the ground, 2 below it

	void FixedUpdate()
	{
		RaycastHit hit;
		// The ray starts graundDistance above the foot; ground met before the foot's height means the foot is below it.
		if (!Physics.Raycast(transform.position + Vector3.up * graundDistance, Vector3.down, out hit, graundDistance * 2, 1))
			onGraund = 0;
		else
			onGraund = hit.distance < graundDistance ? 2 : 1;
	}

	public float GetCurrentFootWeight()
	{
		return onGraund == 0 ? 0f : 1f;
	}
}
