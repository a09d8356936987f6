/*
 * A weapon list stored as a ScriptableObject, reached through a lazily created singleton and
 * searched by WeaponID.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponAsset : ScriptableObject
{
    private const string WeaponAssetPath = "Resources";
    private const string WeaponAssetName = "WeaponAsset";
    private const string WeaponAssetExtension = ".asset";
    private static WeaponAsset instance;
    public List<Weapon> weapons = new List<Weapon>();

    public static WeaponAsset Instance
    {
        get
        {
            // First access loads the asset named WeaponAsset from a Resources folder. If none
            // exists, an empty in-memory instance is used, and GetWeapon then finds nothing.
            if (instance == null)
            {
                instance = Resources.Load<WeaponAsset>(WeaponAssetName);
                if (instance == null)
                {
                    instance = CreateInstance<WeaponAsset>();
                }
            }

            return instance;
        }
    }

    public Weapon GetWeapon(Weapon.WeaponID weaponID)
    {
        // Returns the first matching entry, or the default value if no entry has that ID.
        return weapons.Find(x => x.weaponID == weaponID);
    }
}
