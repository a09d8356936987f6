/*
 * Tracks every enabled character in two shared static lists, handles damage from blows, collisions
 * and fire, and, when the character is destroyed, turns it into a ragdoll and either ends the
 * round or drops money. Entries are added in OnEnable and removed in OnDisable, so the lists hold
 * only enabled characters. Other code, such as the spawn-space check in FootPassangersGenerator,
 * reads these lists. The three TakeDamage overloads are layered: each one calls the simpler
 * overload and then adds its own effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharLife : DestroyableObject, IFire
{
	/// <summary>
	/// Before appending, OnEnable first reuses any slot that holds a destroyed object, which
	/// compares equal to null.
	/// </summary>
	public static List<CharLife> charlifes = new List<CharLife>();

	public static List<Transform> charls = new List<Transform>();
    public Transform money;
    private float fireResistance;
    private bool isPlayer;
    public float maxFireResistance = 50f;

    private void OnEnable()
	{
		bool placed = false;
		int count = charlifes.Count;
		for (int i = 0; i < count; i++)
		{
			if (charlifes[i] == null)
			{
				charlifes[i] = this;
				placed = true;
				break;
			}
		}
		if (!placed)
		{
			charlifes.Add(this);
		}
		placed = false;
		count = charls.Count;
		for (int j = 0; j < count; j++)
		{
			if (charls[j] == null)
			{
				charls[j] = transform;
				placed = true;
				break;
			}
		}
		if (!placed)
		{
			charls.Add(transform);
		}
    }

	private void OnDisable()
	{
		if (charlifes.Contains(this))
		{
			charlifes.Remove(this);
		}
		if (charls.Contains(transform))
		{
			charls.Remove(transform);
		}
	}

	public float MaxFireResistance
	{
		get
		{
			return maxFireResistance;
		}
	}

	public float FireResistance
	{
		get
		{
			return fireResistance;
		}
		set
		{
			fireResistance = value;
		}
	}

	public bool IsPlayer
	{
		get
		{
			return isPlayer;
		}
	}

	protected override void Start()
	{
		base.Start();
		// Detaches from any parent so that moving the parent no longer moves this character.
		transform.SetParent(null);
		isPlayer = gameObject.CompareTag("Player");
	}

	public override void RestoreHealthPercentage(float p)
	{
		base.RestoreHealthPercentage(p);
	}

	public override void RestoreHealth(float count)
	{
		base.RestoreHealth(count);
	}

	public override void RestoreHealth()
	{
		base.RestoreHealth();
	}

	public override void DestroyObject()
	{
		// The event fires after the base destruction. A character without ThirdPersonCharacter
		// returns early, so it gets no ragdoll, no round end and no money drop.
		base.DestroyObject();
		if(NPCEventMaster.Instance.OnNPCDied != null)
			NPCEventMaster.Instance.OnNPCDied(this);
		if (GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>())
		{
			GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().SetIsStandable(false);
		}
		else
		{
			return;
		}
		if (!isPlayer)
		{
			GetComponent<Collider>().enabled = false;
			Destroy(GetComponent<AIChar>());
			Destroy(GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>());
			Destroy(GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
			GetComponent<Animator>().enabled = false;
			Destroy(GetComponent<Rigidbody>());
			if (GetComponentInChildren<RagdollEnabler>())
			{
				GetComponentInChildren<RagdollEnabler>().ActivateRagdoll();
			}
			// Destroy only takes effect at the end of the frame, so the component fetched here is
			// still present.
			GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().SetIsStandable(false);
		}
		if (isPlayer)
		{
			GameMenu.Instance.OnEnd(success: false, 0, 0, -1);
			// Once the player replays, health is restored through this subscription, which then removes itself.
			Action restore = null;
			restore = delegate
			{
				GameMenu.Instance.OnReplaySuccess -= restore;
				RestoreHealth();
			};
			GameMenu.Instance.OnReplaySuccess += restore;
		}
		else if(money)
		{
			// The money appears one unit above the body.
			Instantiate(money, transform.position + Vector3.up, default(Quaternion));
		}
	}

	public override void TakeDamage(float damage)
	{
		base.TakeDamage(damage);
	}

	public override void TakeDamage(float damage, GameObject damageSource)
	{
		TakeDamage(damage);
		if(NPCEventMaster.Instance.OnNPCDamaged != null)
			NPCEventMaster.Instance.OnNPCDamaged(this, damageSource);
	}

	public void TakeDamage(float damage, GameObject damageSource, float knockDownProbability)
	{
		TakeDamage(damage, damageSource);
		// Random.value lies between 0 and 1, so a probability of 1 knocks the character down in
		// practically every case.
		if (UnityEngine.Random.value < knockDownProbability && GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>())
		{
			GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().SetIsStandable(false);
		}
		else
		{
			GetComponent<Animator>().SetTrigger("ResivePunch");
		}
		if (GetComponent<AIChar>())
		{
			GetComponent<AIChar>().FigthingOn();
		}
	}

	public void DealFireDamage(float damage)
	{
		// Resistance absorbs fire first. For example, after RenewFireResistance with 50 and hits
		// of 20, it goes 50, 30, 10, then -10, and only the next hit reaches health. The field
		// starts at 0 until it is renewed.
		if (FireResistance > 0f)
		{
			FireResistance -= damage;
		}
		else
		{
			TakeDamage(damage);
		}
	}

	public void RenewFireResistance()
	{
		FireResistance = MaxFireResistance;
	}

	private void OnCollisionEnter(Collision c)
	{
		foreach (ContactPoint contactPoint in c.contacts)
		{
			// If the other root has a Rigidbody, damage is its speed times its mass divided by
			// 1000, so speed 10 and mass 1500 give 15. Otherwise damage is half this body's own
			// speed, so 12 gives 6.
			float damage = ((!contactPoint.otherCollider.transform.root.GetComponent<Rigidbody>()) ? (GetComponent<Rigidbody>().velocity.magnitude / 2f) : (contactPoint.otherCollider.transform.root.GetComponent<Rigidbody>().velocity.magnitude * contactPoint.otherCollider.transform.root.GetComponent<Rigidbody>().mass / 1000f));
			if (damage > 5f)
			{
				TakeDamage(damage, c.collider.gameObject, 1f);
			}
			// Only the first contact point is considered.
			break;
		}
	}
}
