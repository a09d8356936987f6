/*
 * Shows the current weapon's ammo as "current/max" in a UI Text, refreshing at most twice per
 * second. Until a character is known, each refresh searches for an enabled ThirdPersonUserControl
 * and takes its ThirdPersonCharacter. After that, it hides the text for weapons whose max ammo is
 * zero and rewrites it only when either count changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class PatronsText : MonoBehaviour
{

    Text txt;
    private ThirdPersonCharacter chara;


    /// <summary>
    /// The gun controllers write their ammo count here every frame.
    /// </summary>
    public static int patronsCount = 100;

    private float _nextTime = 0;
    private int _lastWeaponAmmo = 0;
    private int _lastMaxWeaponAmmo = 0;
    private const string mask = "{0}/{1}";

    // Use this for initialization
    void Start()
    {
        txt = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_nextTime < Time.time)
        {
            _nextTime = Time.time + 0.5f;
            Work();
        }
    }

    private void Work()
    {
        if (chara != null)
        {
            if (chara.currentWeapon && chara.currentWeapon.maxWeaponAmmo == 0)
            {
                txt.enabled = false;
            }
            else
            {
                txt.enabled = true;
            }
            if (chara.currentWeapon && (_lastWeaponAmmo != chara.currentWeapon.WeaponAmmo || _lastMaxWeaponAmmo != chara.currentWeapon.maxWeaponAmmo))
            {
                _lastWeaponAmmo = chara.currentWeapon.WeaponAmmo;
                _lastMaxWeaponAmmo = chara.currentWeapon.maxWeaponAmmo;
                txt.text = string.Format(mask, chara.currentWeapon.WeaponAmmo, chara.currentWeapon.maxWeaponAmmo);
            }
        }
        else
        {
            // If several controls are enabled, the last one found wins.
            foreach(ThirdPersonUserControl s in GameObject.FindObjectsOfType<ThirdPersonUserControl>())
            {
                if (s != null && s.enabled)
                {
                    chara = s.GetComponent<ThirdPersonCharacter>();
                }
            }
        }
    }
}
