/*
 * Gives the text of a key in the current language from the data file Resources/Localization
 * ({"Language": {"key": "text"}}), falling back to English; a key with no text gives the key
 * itself.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class XLocalization
{
	private static Dictionary<string, Dictionary<string, string>> texts;

	private static Dictionary<string, Dictionary<string, string>> Texts
	{
		get
		{
			if (texts == null)
			{
				TextAsset data = Resources.Load<TextAsset>("Localization");
				texts = data != null
					? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(data.text)
					: new Dictionary<string, Dictionary<string, string>>();
			}
			return texts;
		}
	}

	public static bool HasLanguage(string language)
	{
		return Texts.ContainsKey(language);
	}

	public static string Get(string key)
	{
		string text;
		return TryGet(key, out text) ? text : key;
	}

	/// <summary>
	/// The same text, with a warning naming the object when the key has none.
	/// </summary>
	public static string Get(GameObject gameObject, string key)
	{
		string text;
		if (TryGet(key, out text))
		{
			return text;
		}
		Debug.LogWarning("No localized text for '" + key + "' on " + gameObject.name);
		return key;
	}

	private static bool TryGet(string key, out string text)
	{
		Dictionary<string, string> language;
		text = null;
		return key != null
			&& ((Texts.TryGetValue(Languages.Current, out language) && language.TryGetValue(key, out text))
				|| (Texts.TryGetValue(Languages.Default, out language) && language.TryGetValue(key, out text)));
	}
}
