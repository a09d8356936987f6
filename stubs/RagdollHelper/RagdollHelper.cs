// Stand-in for the ragdoll helper script: switches a character between its Animator and physics-driven limbs.
using UnityEngine;

public class RagdollHelper : MonoBehaviour
{
	private bool m_Ragdolled;

	/// <summary>True hands the limbs' rigidbodies to physics and turns the Animator off; false gives them back.</summary>
	public bool ragdolled
	{
		get { return m_Ragdolled; }
		set
		{
			m_Ragdolled = value;
			foreach (Rigidbody rb in GetComponentsInChildren<Rigidbody>())
				if (rb.gameObject != gameObject) rb.isKinematic = !value;
			Animator animator = GetComponent<Animator>();
			if (animator != null) animator.enabled = !value;
		}
	}
}
