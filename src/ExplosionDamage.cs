using UnityEngine;
using System.Collections.Generic;




	/// <summary>
	/// On Awake, deals one burst of damage to each car and character root within explosionRange.
	/// Damage falls off as the base value over the distance to the collider, and cars take four
	/// times the base.
	/// </summary>
	public class ExplosionDamage : MonoBehaviour
	{

		public float explosionRange;
		
		public float explosionDamage;


		void Awake()
		{


			Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRange);
			HashSet<Transform> damaged = new HashSet<Transform>();
			
			foreach (Collider c in colliders) 
			{
				// Each body is hurt once, by the first of its colliders found; within 1 it takes the full damage.
				if(!damaged.Add(c.transform.root))
					continue;
				// With damage 100 at distance 5, a car takes 80 and a character takes 20.
				float distance = Mathf.Max(1f, Vector3.Distance(c.transform.position, transform.position));
				if(c.transform.root.GetComponent<CarLife>())
				{
					c.transform.root.GetComponent<CarLife>().TakeDamage(explosionDamage*4/distance);
					
				}
				
				if(c.transform.root.GetComponent<CharLife>())
				{
					c.transform.root.GetComponent<CharLife>().TakeDamage(explosionDamage/distance, this.gameObject, 1f);
				}
			}
		}
		void Update () {
		
		}
	}
