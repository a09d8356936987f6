/*
 * Moves and fights for the player and every NPC: walks and turns along the given direction,
 * swings the melee weapon or the fist, fires the current weapon, spends and regains stamina,
 * switches and reloads weapons, and lies knocked down for a while before standing up again.
 */
using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	[RequireComponent(typeof(Animator))]
	public class ThirdPersonCharacter : MonoBehaviour
	{
		[SerializeField] float m_MoveSpeed = 4f;        // units per second at full input and multiplier 1
		[SerializeField] float m_TurnSpeed = 360f;      // degrees per second per radian of turn amount
		[SerializeField] float m_StaminaRegen = 0.1f;   // stamina regained per second
		[SerializeField] float m_StandUpDelay = 3f;     // seconds lying after a knock-down
		[SerializeField] float m_PunchDamage = 10f;     // the fist, used when no melee weapon is held
		[SerializeField] float m_PunchRange = 1.5f;
		[SerializeField] float m_PunchStamina = 0.1f;

		public float m_AnimSpeedMultiplier = 1f;
		public float strangthParam = 1f;
		public float staminaParam = 1f;
		public float staminaMaxParam = 1f;

		Animator m_Animator;
		Rigidbody m_Rigidbody;
		CharLife m_Life;
		Vector3 m_Velocity;
		bool m_IsStandable = true;
		float m_StandUpTime;

		public Weapon currentWeapon { get; private set; }
		public Vector3 AimTargetPos { get; set; }
		public Vector3 velocity { get { return m_Rigidbody ? m_Rigidbody.velocity : m_Velocity; } }

		void Awake()
		{
			m_Animator = GetComponent<Animator>();
		}

		void Start()
		{
			m_Rigidbody = GetComponent<Rigidbody>();
			m_Life = GetComponent<CharLife>();
			staminaMaxParam = staminaParam; // the stamina it starts with (CharParameters sets it in Awake) is its maximum
			Equip(GetComponentInChildren<Weapon>());
		}

		void FixedUpdate()
		{
			if (staminaParam < staminaMaxParam)
				staminaParam = Mathf.Min(staminaMaxParam, staminaParam + m_StaminaRegen * Time.fixedDeltaTime);
			if (currentWeapon)
				currentWeapon.ManualUpdate(Time.fixedDeltaTime);
			if (!m_IsStandable && Time.time >= m_StandUpTime && (!m_Life || m_Life.CurrentHealth > 0))
				SetIsStandable(true);
			// A short ground check under the feet; knocked down and off the ground, the body flies.
			bool onGround = Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, 0.3f);
			m_Animator.SetBool("OnGround", onGround);
			m_Animator.SetBool("FlyMode", !m_IsStandable && !onGround);
		}

		public void Move(Vector3 move, bool crouch, bool jump)
		{
			if (!m_IsStandable)
				return;
			move.y = 0;
			if (move.magnitude > 1f)
				move.Normalize();
			Vector3 local = transform.InverseTransformDirection(move);
			float turn = Mathf.Atan2(local.x, local.z);
			// The body turns in proportion to how far off the move is: the turn amount (radians) times the turn speed.
			transform.Rotate(0, turn * m_TurnSpeed * Time.deltaTime, 0);
			m_Animator.SetFloat("Forward", move.magnitude);
			m_Animator.SetFloat("Turn", turn);

			m_Velocity = move * m_MoveSpeed * m_AnimSpeedMultiplier;
			if (m_Rigidbody && !m_Rigidbody.isKinematic)
				m_Rigidbody.velocity = new Vector3(m_Velocity.x, m_Rigidbody.velocity.y, m_Velocity.z);
			else
				transform.position += m_Velocity * Time.deltaTime;
		}

		// 1: one swing of the melee weapon, or a punch; 0: stop.
		public void Attake(int kick)
		{
			m_Animator.SetBool("KickHand", kick == 1);
			if (kick != 1 || !m_IsStandable)
				return;
			if (currentWeapon is MeeleeWeapon && !(currentWeapon is Fist))
			{
				currentWeapon.SingleAttack(strangthParam);
				return;
			}
			staminaParam = Mathf.Max(0, staminaParam - m_PunchStamina);
			RaycastHit hit;
			if (Physics.Raycast(transform.position + Vector3.up, transform.forward, out hit, m_PunchRange) && hit.rigidbody && hit.rigidbody.GetComponent<CharLife>())
			{
				hit.rigidbody.GetComponent<CharLife>().TakeDamage(m_PunchDamage * strangthParam, gameObject, 0.2f);
				hit.rigidbody.AddForce((transform.forward + Vector3.up).normalized * 15000 * (strangthParam / 2));
			}
		}

		// Starts the current weapon; FixedUpdate then drives it. A weapon with rotateSpine turns the spine to aim while it fires.
		public void Attake()
		{
			m_Animator.SetBool("KickHand", true);
			if (currentWeapon)
			{
				currentWeapon.StartAttack(strangthParam);
				AimSpine(currentWeapon.rotateSpine);
			}
		}

		public void StopAttake()
		{
			m_Animator.SetBool("KickHand", false);
			AimSpine(false);
			if (currentWeapon)
				currentWeapon.StopAttack();
		}

		void AimSpine(bool aim)
		{
			SpineRotate spine = GetComponentInChildren<SpineRotate>();
			if (spine)
				spine.enabled = aim;
		}

		// The HUD's weapon button: equips the next owned weapon from WeaponAsset.
		public void SwitchWeapon()
		{
			StopAttake();
			Weapon next = GetComponent<Inventory>().NextWeapon(currentWeapon ? currentWeapon.weaponID : Weapon.WeaponID.noWeapon);
			if (currentWeapon)
				Destroy(currentWeapon.gameObject);
			Transform hand = m_Animator.GetBoneTransform(HumanBodyBones.RightHand);
			Equip(next ? Instantiate(next, hand ? hand : transform) : null);
		}

		void Equip(Weapon weapon)
		{
			currentWeapon = weapon;
			if (!weapon)
				return;
			weapon.OnStaminaConsuming += () => staminaParam = Mathf.Max(0, staminaParam - weapon.staminaConsuming);
			weapon.OnReloading += () => StartCoroutine(Reload(weapon));
		}

		IEnumerator Reload(Weapon weapon)
		{
			weapon.reloading = true;
			yield return new WaitForSeconds(weapon.reloadingTime);
			Inventory inventory = GetComponent<Inventory>();
			int taken = weapon.maxWeaponAmmo - weapon.WeaponAmmo;
			if (inventory)
			{
				taken = inventory.TakeBullets(weapon.weaponID, taken);
				inventory.AddBullets(weapon.weaponID, -taken);
			}
			weapon.WeaponAmmo += taken;
			weapon.reloading = false;
		}

		public void SetIsStandable(bool isStandable)
		{
			m_IsStandable = isStandable;
			RagdollHelper ragdoll = GetComponent<RagdollHelper>();
			if (ragdoll)
				ragdoll.ragdolled = !isStandable;
			if (!isStandable)
			{
				m_StandUpTime = Time.time + m_StandUpDelay;
				m_Velocity = Vector3.zero;
			}
		}
	}
}
