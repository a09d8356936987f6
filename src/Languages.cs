/*
 * Picks the language of the texts: the system language when the localization data has it, else
 * English.
 */
using UnityEngine;

public static class Languages
{
	public const string Default = "English";

	public static string Current = Default;

	public static void Init()
	{
		string system = Application.systemLanguage.ToString();
		Current = XLocalization.HasLanguage(system) ? system : Default;
	}
}
