/*
 * Adds nothing to RangedWeapon and behaves exactly like it.
 */
using UnityEngine;

public class Automatic : RangedWeapon {
}
