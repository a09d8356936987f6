/*
 * A ranged weapon whose single shot spends ammo, shows its fire object briefly and spawns an
 * explosion where a ray from fireSpot first hits within range.
 */
using UnityEngine;

public class RocketGun : RangedWeapon
{
    public Transform explosion;

    public override void SingleAttack(float strength)
    {
        // This runs before the ammo check, so it also runs on an empty weapon.
        OnStaminaConsumingMethod();

        if (weaponAmmo == 0)
        {
            return;
        }

        // Ammo is clamped at zero: 1 ammo with 2 spent per shot leaves 0.
        weaponAmmo = Mathf.Max(0, weaponAmmo - bulletsConsumedPerShot);
        audioSource.Stop();
        audioSource.Play();
        fire.gameObject.SetActive(true);
        // FireOff is called by name after 0.1 seconds.
        Invoke("FireOff", 0.1f);

        RaycastHit hit;
        Vector3 position = fireSpot.position;
        Debug.DrawRay(position, fireSpot.forward * 100f);
        if (Physics.Raycast(position, fireSpot.forward, out hit, range))
        {
            Instantiate(explosion, hit.point, new Quaternion());
        }
    }
}
