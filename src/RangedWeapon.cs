/*
 * A hitscan firearm: SingleAttack spends ammo, restarts the shot sound, and shows the muzzle flash
 * object for 0.1 s. It then raycasts from fireSpot up to range. A hit on a character root with a
 * CharLife causes damage and a blood effect; other hits spawn sparks.
 */
using UnityEngine;

public class RangedWeapon : Weapon
{
	public Transform fire;
        public Transform sparks;
        public Transform blood;
        public Transform fireSpot;
        
        protected AudioSource audioSource;

        public override void Start()
        {
                base.Start();
                
                audioSource = GetComponent<AudioSource>();
                
        }

        private void Update()
        {
        }
        
        /// <summary>
        /// Returns the point in fireSpot's local space, or zero without a fireSpot, which
        /// ThirdPersonalAimController.ManualUpdate treats as "reset aim".
        /// </summary>
        public Vector3 InverseTransformPointByFireSpot(Vector3 point)
        {
                Vector3 localPoint = Vector3.zero;
                if(fireSpot != null)
                {
                        localPoint = fireSpot.InverseTransformPoint(point);
                }
                return localPoint;
        }
        
        public override void SingleAttack(float strength)
		{
			// Stamina is spent even when the magazine is empty.
			OnStaminaConsumingMethod();
			if (weaponAmmo == 0)
				return;
			// The clamp keeps ammo at 0 when a shot needs more than is left, such as 1 round with
			// 3 per shot.
			weaponAmmo = Mathf.Max(0, weaponAmmo - bulletsConsumedPerShot);
			
            audioSource.volume = MSound.volume;
			// Stopping first restarts the clip on every shot, even during rapid fire.
			audioSource.Stop();
			audioSource.Play();

			fire.gameObject.SetActive(true);
		    // FireOff is called by name, so renaming it breaks the flash reset.
		    Invoke("FireOff", 0.1f);
			
			Transform hitEffect = null;
			RaycastHit hit;
            Vector3 pos = fireSpot.position;
            Debug.DrawRay(pos, fireSpot.forward*100);
			if (Physics.Raycast(pos, fireSpot.forward, out hit, range))
			{
				if (hit.rigidbody != null)
				{ 
					if(hit.rigidbody.transform.root.GetComponent<CharLife>())
					{
						// Damage here is not scaled by strength, unlike melee.
						hit.rigidbody.transform.root.GetComponent<CharLife>().TakeDamage(damage, gameObject, 0.2f);
						hitEffect = Instantiate(blood, hit.point, new Quaternion());
						Destroy(hitEffect.gameObject, 0.5f);
					}
					if(hit.rigidbody != null)
						hit.rigidbody.AddForce((fireSpot.forward*1).normalized*10000);
					Debug.Log("single attack " + gameObject.name);
				}
				// Sparks appear whenever no blood effect was made, including hits on Rigidbodies
				// without a CharLife.
				if(hitEffect == null)
				{
					hitEffect = Instantiate(sparks, hit.point, new Quaternion());
					Destroy(hitEffect.gameObject, 0.3f);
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
	
	protected void FireOff()
	{
		fire.gameObject.SetActive(false);
	}
}
