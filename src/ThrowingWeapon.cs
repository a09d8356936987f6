/*
 * A thrown weapon. Its Shooting coroutine waits throwingTimeOffset, spawns itemPrefab with a set
 * velocity, then hides the held mesh for shootingFrequency before showing it again. StopAttack
 * shows the mesh at once, so it reappears even if stopped mid-cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ThrowingWeapon : Weapon
{
	public GameObject itemPrefab;
	public GameObject itemMesh;
	public float throwingTimeOffset;
	public Vector3 missileDirection;
	public float missileVelocityMagnitude;
	
	private AudioSource audioSource;

	public override void Start ()
	{
		base.Start();
		audioSource = GetComponent<AudioSource>();
	}

	void Update()
	{
	}
	
	public override void SingleAttack(float strength)
	{	
		OnStaminaConsumingMethod();
		if (weaponAmmo == 0)
			return;
		weaponAmmo = Mathf.Max(0, weaponAmmo - bulletsConsumedPerShot);
		
			audioSource.Stop();
			audioSource.Play();
			Vector3 spawnPos = transform.position;
            // The missile spawns 0.3 units ahead of the weapon along the character root's forward.
            GameObject missile = Instantiate(itemPrefab, spawnPos + transform.root.forward*0.3f, Quaternion.identity);
			// missileDirection uses the root's axes with x forward, y up and z right. For example,
			// (1, 0.5, 0) with magnitude 10 throws at 10 forward and 5 up.
			missile.GetComponent<Rigidbody>().velocity = (missileDirection.x*transform.root.forward + 
			missileDirection.y*transform.root.up + missileDirection.z*transform.root.right)*missileVelocityMagnitude;
    }
	
	public override void StartAttack(float strength)
	{
		base.StartAttack(strength);
	}
	
	public override void StopAttack()
	{
		base.StopAttack();
		ShowWeapon();
	}
	
	public override IEnumerator Shooting(float strength)
	{
		while(shooting)
		{
			if (weaponAmmo == 0 && bulletsConsumedPerShot!=0)
			{
				// An empty weapon only raises the reload event without waiting, then still hides
				// the mesh for shootingFrequency.
				OnReloadMethod();
				
			}
			else
			{
				yield return new WaitForSeconds(throwingTimeOffset);
				SingleAttack(strength);
			}
			HideWeapon();
			yield return new WaitForSeconds(shootingFrequency);
			ShowWeapon();
			
		}
	}
	
	protected void HideWeapon()
	{
		itemMesh.SetActive(false);
	}

	protected void ShowWeapon()
	{
		itemMesh.SetActive(true);
	}
}
