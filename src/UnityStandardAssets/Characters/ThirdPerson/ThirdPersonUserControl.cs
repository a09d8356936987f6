/*
 * The player's controls: the cross-platform "Horizontal" and "Vertical" axes move the
 * ThirdPersonCharacter relative to its own facing (the camera follows that facing, so a straight
 * push keeps the heading), the main camera gives the aim, and the "Fire1" button attacks.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class ThirdPersonUserControl : MonoBehaviour
	{
		private ThirdPersonCharacter m_Character;
		private bool m_Attack;

		void Start()
		{
			m_Character = GetComponent<ThirdPersonCharacter>();
		}

		void FixedUpdate()
		{
			float h = CrossPlatformInputManager.GetAxis("Horizontal");
			float v = CrossPlatformInputManager.GetAxis("Vertical");
			Vector3 move = v * transform.forward + h * transform.right;
			if (Camera.main != null)
			{
				Transform cam = Camera.main.transform;
				m_Character.AimTargetPos = cam.position + cam.forward * 100f;
			}
			m_Character.Move(move, false, false);

			bool attack = CrossPlatformInputManager.GetButton("Fire1");
			if (attack == m_Attack)
				return;
			m_Attack = attack;
			Weapon weapon = m_Character.currentWeapon;
			if (!weapon || weapon is MeeleeWeapon)
				m_Character.Attake(attack ? 1 : 0);
			else if (attack)
				m_Character.Attake();
			else
				m_Character.StopAttake();
		}
	}
}
