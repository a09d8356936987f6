/*
 * Base class for weapons, holding ammo, timing and damage fields. It offers two firing paths that
 * both run while shooting is true: ManualUpdate, polled by its owner and rate-limited by
 * nextTimeShoot, and the Shooting coroutine. StartAttack stores the strength and sets shooting,
 * and StopAttack clears it. With an empty magazine and a non-zero bulletsConsumedPerShot, both
 * paths raise OnReloading instead of firing. The base SingleAttack only raises OnStaminaConsuming.
 */
using System.Collections;
using UnityEngine;

public class Weapon : MonoBehaviour
{
#region Fields
        public float shootingFrequency = 2;
        public int bulletsConsumedPerShot = 1;
        public int bulletsFiredPerShot = 1;
        
        public bool shooting;
        public bool reloading;
        public bool rotateSpine;

		public WeaponID weaponID;

		/// <summary>
		/// Zero here, with bulletsConsumedPerShot non-zero, makes both firing paths raise the
		/// reload event.
		/// </summary>
		protected int weaponAmmo;
        public int maxWeaponAmmo;
        public float reloadingTime;
		
        public float range;
        public float damage;
        public float staminaConsuming;
        
        protected IEnumerator shootingCoroutine;

            
    #endregion
	
	private float nextTimeShoot;
	
	private float strangth;

        #region Properties

        public int WeaponAmmo { get { return weaponAmmo; } set { weaponAmmo = value; } }

        #endregion

        #region Events

        public event System.Action OnReloading;
		public event System.Action OnStaminaConsuming;

        #endregion

        #region Methods

        public virtual void Start()
        {
        }

        protected virtual void OnReloadMethod()
        {
                if (OnReloading != null)
                        OnReloading();
        }

        protected virtual void OnStaminaConsumingMethod()
        {
                if (OnStaminaConsuming != null)
                        OnStaminaConsuming();
        }

        void Update()
        {
        }
		
		public void ManualUpdate(float timeDelta)
		{
			if (shooting)
            {
                        
                        // A weapon with bulletsConsumedPerShot 0 never asks for a reload.
                        if (weaponAmmo == 0 && bulletsConsumedPerShot !=0)
                        {
                                // The reload event is raised on every call until the reloading
                                // flag is true.
                                if (!reloading)
                                        OnReloadMethod();
                        }
                        else
                        {
							if(Time.time > this.nextTimeShoot)
							{
								// With shootingFrequency 2, a shot at time 10.0 allows the next
								// shot only after 12.0.
								this.nextTimeShoot = Time.time + this.shootingFrequency;
								
								// Uses the strength saved by StartAttack, because ManualUpdate
								// takes only a time delta.
								SingleAttack(strangth);
							}
                        }
            }
		}
		
		public virtual void StartAttack(float strength)
        {
			strangth = strength;
            shooting = true;
        }

        public virtual void StopAttack()
        {
                shooting = false;
        }
		
		public virtual void SingleAttack(float strength)
		{
			OnStaminaConsumingMethod();
		}

        public virtual IEnumerator Shooting(float strength)
        {
		
                while (shooting)
                {
                        if (weaponAmmo == 0 && bulletsConsumedPerShot !=0)
                        {
								// When already reloading, the coroutine ends, and attacking must
								// be restarted.
								if(reloading)
								{
									break;
								}
                                OnReloadMethod();
								
                                
								// After a reload request it waits reloadingTime and then
								// shootingFrequency before checking again.
								yield return new WaitForSeconds(reloadingTime);
						}
                        else
                        
                                SingleAttack(strength);
                        
                        
                        
                        yield return new WaitForSeconds(shootingFrequency);
                }
        }
        #endregion
		
		/// <summary>
		/// Inventory.NextWeapon uses these numeric values as list indexes, so reordering them
		/// changes weapon cycling.
		/// </summary>
		public enum WeaponID{noWeapon, knife, pistol, automatic, shotgun, rocketgun, molotov}
}
