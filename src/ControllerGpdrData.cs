/*
 * Stores the consent and Europe flags in PlayerPrefs as 1 or 0 and saves on every write, so absent
 * keys read as false.
 */
using UnityEngine;
using System;

public class ControllerGpdrData
{
    public static bool IsAccept
    {
        get { return (PlayerPrefs.GetInt(keyIsAccept, 0) == 1); }
        set { PlayerPrefs.SetInt(keyIsAccept, value == true ? 1 : 0); PlayerPrefs.Save(); }
   }

    public static bool IsEurope
    {
        get { return (PlayerPrefs.GetInt(keyIsEuropa, 0) == 1); }
        set { PlayerPrefs.SetInt(keyIsEuropa, value == true ? 1 : 0); PlayerPrefs.Save(); }

    }

    /// <summary>
    /// The answer arrives later through GeoCountry events. An approved country stores false, while
    /// a GDPR country or a failed lookup stores true, so an unknown location counts as European.
    /// The callback may be null.
    /// </summary>
    public static void GetIsEurope(GameObject parent, Action<bool> callback)
    {
        var geoCountry = parent.AddComponent<GeoCountry>();
        geoCountry.OnCountryApproved += () => { IsEurope = false; if (callback != null) callback(false); };
        geoCountry.OnFailedDetectCountry += () => { IsEurope = true; if (callback != null) callback(true); };
        geoCountry.OnGDPRCountryDetected += () => { IsEurope = true; if (callback != null) callback(true); };

    }

    private const string keyIsAccept = "privacy_policy_accept";
    private const string keyIsEuropa = "privacy_policy_europa";
   

}
