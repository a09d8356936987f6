// Stand-in for the geolocation service: in Start it reads the country (ISO code) from the GAME_COUNTRY environment variable.
using System;
using UnityEngine;

public class GeoCountry : MonoBehaviour
{
	public event Action OnCountryApproved;
	public event Action OnGDPRCountryDetected;
	public event Action OnFailedDetectCountry;

	/// <summary>EU members, the other EEA states and the United Kingdom.</summary>
	static readonly string[] gdprCountries =
	{
		"AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE", "IT", "LV", "LT", "LU",
		"MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "IS", "LI", "NO", "GB", "UK"
	};

	void Start()
	{
		string country = Environment.GetEnvironmentVariable("GAME_COUNTRY");
		Action result;
		if (string.IsNullOrWhiteSpace(country)) result = OnFailedDetectCountry;
		else if (Array.IndexOf(gdprCountries, country.Trim().ToUpperInvariant()) >= 0) result = OnGDPRCountryDetected;
		else result = OnCountryApproved;
		if (result != null) result();
	}
}
