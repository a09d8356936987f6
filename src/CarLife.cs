/*
 * Car health component that keeps the base health and destruction rules and adds collision damage:
 * each collision is scored from its first contact point only, and hits stronger than 5 spawn
 * sparks that are removed after half a second.
 */
using UnityEngine;


public class CarLife : DestroyableObject 
{
	public Transform explosion;
	public Transform sparks;
	private bool pozhar;

	protected override void Start()
	{
		base.Start ();
	}

	public override void RestoreHealth()
	{
		base.RestoreHealth ();	
	}

	public override void RestoreHealth(float count)
	{
		
		base.RestoreHealth (count);	
	}

	public override void RestoreHealthPercentage(float p)
	{
		base.RestoreHealthPercentage (p);
	}


	public override void TakeDamage(float damage)
	{
		base.TakeDamage (damage);
	}

	public override void DestroyObject()
	{
		base.DestroyObject ();
	}


	void OnCollisionEnter(Collision c)
	{
		
		foreach (ContactPoint cp in c.contacts) {

			float dmg=0;
			// Against a body with a rigidbody, damage is relative speed times that body's mass
			// over 1000, so 10 m/s against 1500 kg gives 15. Against static geometry, damage is
			// half this car's own speed.
			if(cp.otherCollider.GetComponent<Rigidbody>())
				dmg = (cp.otherCollider.GetComponent<Rigidbody>().velocity-GetComponent<Rigidbody>().velocity).magnitude * cp.otherCollider.GetComponent<Rigidbody>().mass / 1000f;
			else dmg = GetComponent<Rigidbody>().velocity.magnitude/2f;
			TakeDamage(dmg);
			if (dmg > 5 && sparks) {
				Transform sparksInstance = Instantiate (sparks, cp.point, sparks.rotation);
				Destroy (sparksInstance.gameObject, 0.5f);
			}
			break;
		}
	}
}
