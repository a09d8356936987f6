/*
 * Links weapon IDs to the player's inventory counters on the CharParameters singleton. NextWeapon
 * walks the WeaponAsset list to the next weapon the player owns. AddBullets adds ammo to the
 * matching counter. TakeBullets reports how much ammo is available without removing any.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
	
	
	public Weapon NextWeapon(Weapon.WeaponID currentWeaponID)
	{
        // The enum value is used as an index into the weapons list, wrapping around. With 7
        // entries, molotov (6) wraps to index 0. This relies on the list order matching the enum
        // order.
        Weapon.WeaponID nextID = WeaponAsset.Instance.weapons[((int)currentWeaponID + 1) 
               % WeaponAsset.Instance.weapons.Count].weaponID;
		if(Switcher(nextID))
		{
			return WeaponAsset.Instance.GetWeapon(nextID);
		}
		else
		{
			// Recurses until an owned weapon is found; noWeapon always counts as owned, which ends
			// the search once it is reached.
			return NextWeapon(nextID);
		}
	}
	
	// Use this for initialization
	void Start()
	{
		
	}

	public void AddBullets(Weapon.WeaponID weaponID, int amount)
	{
		switch(weaponID)
		{
			case Weapon.WeaponID.pistol:
			CharParameters.inst.InventarPatronsPistol += amount;
			break;
			case Weapon.WeaponID.automatic:
			CharParameters.inst.InventarPatronsVintovka += amount;
			break;
			case Weapon.WeaponID.shotgun:
			CharParameters.inst.InventarPatronsShotgun += amount;
			break;
			case Weapon.WeaponID.rocketgun:
			CharParameters.inst.InventarPatronsRockets += amount;
			break;
            case Weapon.WeaponID.molotov:
            CharParameters.inst.InventarMolotov += amount;
            break;
		}
	}

	/// <summary>
	/// Returns the smaller of the stock and the request for the player. Objects with an AIChar, and
	/// IDs not listed, get the full amount. The stock itself is not reduced here.
	/// </summary>
	public int TakeBullets(Weapon.WeaponID weaponID, int amountNeeded)
	{
		// This condition governs only the switch; the final return applies to everyone else.
		if(GetComponent<AIChar>() == null)
		switch(weaponID)
		{
			case Weapon.WeaponID.pistol:
			return Mathf.Min(CharParameters.inst.InventarPatronsPistol, amountNeeded);
			case Weapon.WeaponID.automatic:
			return Mathf.Min(CharParameters.inst.InventarPatronsVintovka, amountNeeded);
			case Weapon.WeaponID.shotgun:
			return Mathf.Min(CharParameters.inst.InventarPatronsShotgun, amountNeeded);
			case Weapon.WeaponID.rocketgun:
			return Mathf.Min(CharParameters.inst.InventarPatronsRockets, amountNeeded);
            case Weapon.WeaponID.molotov:
            return Mathf.Min(CharParameters.inst.InventarMolotov, amountNeeded);

		}
		return amountNeeded;
	}

	public Weapon GiveWeapon(Weapon.WeaponID weaponID)
	{
		return WeaponAsset.Instance.GetWeapon(weaponID);
	}
	
	/// <summary>
	/// Weapon flags count as owned only when exactly 1, while molotovs count when any are left.
	/// </summary>
	bool Switcher(Weapon.WeaponID weaponID)
	{
		switch(weaponID)
		{
			case Weapon.WeaponID.noWeapon:
			return true;
			
			case Weapon.WeaponID.knife:
			return CharParameters.inst.InventarKnife == 1;
			
			case Weapon.WeaponID.pistol:
			return CharParameters.inst.InventarDEgal == 1;
			
			case Weapon.WeaponID.automatic:
			return CharParameters.inst.InventarAk47 == 1;
			
			case Weapon.WeaponID.shotgun:
			return CharParameters.inst.InventarShotgun == 1;
			
			case Weapon.WeaponID.rocketgun:
			return CharParameters.inst.InventarRPG == 1;

            case Weapon.WeaponID.molotov:
			return CharParameters.inst.InventarMolotov > 0;

			default:
			break;
		}
		return false;
	}
}
