/*
 * A melee weapon whose attack overrides do nothing; Shooting ends on its first step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fist : MeeleeWeapon
{
    public override void SingleAttack(float strength)
    {
    }

    public override void StartAttack(float strength)
    {
    }

    public override void StopAttack()
    {
    }

    public override IEnumerator Shooting(float strength)
    {
        yield break;
    }
}
