/*
 * A melee weapon: each SingleAttack raises the stamina event, then raycasts up to range from the
 * weapon along the character root's forward. A hit Rigidbody whose object has a CharLife takes
 * strength-scaled damage and is knocked back.
 */
using UnityEngine;

public class MeeleeWeapon : Weapon
{
	// Use this for initialization
	public override void Start ()
	{
		base.Start();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public override void SingleAttack(float strength)
	{	
		OnStaminaConsumingMethod();
		Debug.DrawRay(transform.position, transform.root.forward);
		RaycastHit hit;
		// Only a CharLife on the Rigidbody's own object is found, not one on its root.
		if(Physics.Raycast(transform.position, transform.root.forward, out hit, range))
			if (hit.rigidbody != null)
			{ 
				CharLife cl = hit.rigidbody.GetComponent<CharLife>();
				if(cl)
				{
					cl.TakeDamage(damage*strength, gameObject, 0.2f);
					// The push points forward and up at 45 degrees and has magnitude 7500 times
					// strength; strength 2 gives 15000.
					hit.rigidbody.AddForce((transform.forward + Vector3.up*1).normalized*15000*(strength/2));
				}
			}
	}
	
	public override void StartAttack(float strength)
	{
		base.StartAttack(strength);
	}
	
	public override void StopAttack()
	{
		base.StopAttack();
	}
}
