/*
 * A timed message built from the UINotification prefab in Resources, placed and sized by its
 * parameters. Clicking it runs onClick and, when closeOnClick is set, closes it; otherwise it closes
 * after its time in real seconds, so it also goes away while the game is paused.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UINotification : MonoBehaviour
{
	public RectTransform window;
	public Image iconImage;
	public Text messageText;
	public Button button;

	public static void ShowNotification(Sprite icon, string text, float time, bool closeOnClick, Action onClick, UINotificationParameters parameters)
	{
		UINotification instance = Instantiate(Resources.Load<UINotification>("UINotification"));
		instance.iconImage.sprite = icon;
		instance.iconImage.enabled = icon != null;
		instance.messageText.text = text;

		instance.window.anchorMin = parameters.anchor;
		instance.window.anchorMax = parameters.anchor;
		instance.window.pivot = parameters.anchor;
		instance.window.sizeDelta = parameters.size;

		instance.button.onClick.AddListener(delegate
		{
			if (onClick != null)
			{
				onClick();
			}
			if (closeOnClick)
			{
				Destroy(instance.gameObject);
			}
		});

		instance.StartCoroutine(instance.Hide(time));
	}

	IEnumerator Hide(float time)
	{
		yield return new WaitForSecondsRealtime(time);
		Destroy(gameObject);
	}
}
