// Stand-in for the sign-in service: registers a user's e-mail address locally, kept in PlayerPrefs.
using System;
using UnityEngine;

public class AppUsers
{
	public static readonly AppUsers Instance = new AppUsers();

	private const string keyEmail = "app_users_email";

	public static bool IsRegistered
	{
		get { return PlayerPrefs.GetString(keyEmail, "") != ""; }
	}

	/// <summary>Registers the address and calls onSuccess; an empty address calls onFail. Either callback may be null.</summary>
	public void LoginEmailAndRegisterUser(string email, Action onSuccess, Action onFail)
	{
		if (string.IsNullOrEmpty(email))
		{
			if (onFail != null) onFail();
			return;
		}
		PlayerPrefs.SetString(keyEmail, email);
		PlayerPrefs.Save();
		Debug.Log("Sign-in: registered " + email);
		if (onSuccess != null) onSuccess();
	}
}
