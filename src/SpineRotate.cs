/*
 * While enabled (a machine gun enables it while firing), turns the character's spine and
 * shoulders toward its AimTargetPos as seen from the current weapon's fire spot.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class SpineRotate : MonoBehaviour
{
	ThirdPersonCharacter character;
	ThirdPersonalAimController aimController;

	void Start()
	{
		character = GetComponentInParent<ThirdPersonCharacter>();
		aimController = new ThirdPersonalAimController(transform.root.GetComponent<Animator>(), transform.root);
	}

	void LateUpdate()
	{
		RangedWeapon weapon = character ? character.currentWeapon as RangedWeapon : null;
		aimController.ManualUpdate(weapon ? weapon.InverseTransformPointByFireSpot(character.AimTargetPos) : Vector3.zero);
	}
}
