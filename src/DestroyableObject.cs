/*
 * Base health component. Health starts full at Start, and raises are clamped to the range 0 to
 * maxHealth. TakeDamage lowers health, and if it reaches zero or below, health is pinned at 0 and
 * DestroyObject runs. Every change fires OnHealthChanged with the current and maximum values.
 * DestroyObject removes the GameObject after destroyTime only when destroyGOAfterDeath is set.
 */
using UnityEngine;
using System;

public class DestroyableObject : MonoBehaviour 
{
	public float currentHealth;
	[SerializeField]
	private float maxHealth;
	public event Action<float, float> OnHealthChanged;

	public float CurrentHealth
	{
		get{ return currentHealth;}
	}

	public float MaxHealth
	{
		get{ return maxHealth;}
		set{ maxHealth = value;}
	}

	public bool destroyGOAfterDeath;
	public float destroyTime;

	protected virtual void Start()
	{
		RestoreHealth();
	}
	
	public virtual void RestoreHealth()
	{
		currentHealth = maxHealth;
		currentHealth = Mathf.Clamp (currentHealth, 0, MaxHealth);
		if (OnHealthChanged!=null)OnHealthChanged(currentHealth, maxHealth);
	}

	public virtual void RestoreHealth(float count)
	{
		currentHealth += count;
		currentHealth = Mathf.Clamp (currentHealth, 0, MaxHealth);
		if (OnHealthChanged!=null) OnHealthChanged(currentHealth, maxHealth);
	}


	public virtual void RestoreHealthPercentage(float p)
	{
		// p is a fraction of the maximum, so 0.25 with a maximum of 200 adds 50.
		RestoreHealth (maxHealth * p);
	}

	public virtual void TakeDamage(float damage)
	{
		currentHealth-=damage;
		if (currentHealth <= 0) 
		{
			currentHealth = 0;
			DestroyObject();
		}
		if (OnHealthChanged!=null) OnHealthChanged(currentHealth, maxHealth);
	}

	/// <summary>
	/// The source is dropped, and the hit counts the same as the single-argument overload.
	/// </summary>
	public virtual void TakeDamage(float damage, GameObject damageSource)
	{
		TakeDamage (damage);
	}
	
	public virtual void DestroyObject()
	{
		if (destroyGOAfterDeath) 
			Destroy(gameObject, destroyTime);
	}

}
