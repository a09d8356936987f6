using UnityEngine;




	public class ExplosionDamage : MonoBehaviour
	{

		public float explosionRange;
		
		public float explosionDamage;


		void Awake()
		{


			Collider[] nera = Physics.OverlapSphere(transform.position, explosionRange);
			
			foreach (Collider c in nera) 
			{
				if(c.transform.root.GetComponent<CarLife>())
				{
					c.transform.root.GetComponent<CarLife>().TakeDamage(explosionDamage*4/Vector3.Distance(c.transform.position, transform.position));
					
				}
				
				if(c.transform.root.GetComponent<CharLife>())
				{
					c.transform.root.GetComponent<CharLife>().TakeDamage(explosionDamage/Vector3.Distance(c.transform.position, transform.position), this.gameObject, 1f);
				}
			}
		}
		void Update () {
		
		}
	}
