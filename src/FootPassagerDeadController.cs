// Removes a pedestrian's body a few seconds after it dies.
using UnityEngine;

public class FootPassagerDeadController : MonoBehaviour
{
	public float destroyTime = 5f;
	CharLife charLife;

	void Start()
	{
		charLife = GetComponent<CharLife>();
	}

	void Update()
	{
		if (charLife.CurrentHealth <= 0)
		{
			Destroy(gameObject, destroyTime);
			enabled = false;
		}
	}
}
