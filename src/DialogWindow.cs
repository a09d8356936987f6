/*
 * A yes/no dialog built from the DialogWindow prefab in Resources. Show puts it in front with the
 * message; each button runs its handler, if any, and closes the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogWindow : MonoBehaviour
{
	public Text messageText;
	public Button acceptButton;
	public Button discardButton;

	public static DialogWindow Show(string text, Action onAccept, Action onDiscard = null)
	{
		DialogWindow instance = Instantiate(Resources.Load<DialogWindow>("DialogWindow"));
		UIManager.SetToFront(instance.GetComponent<Canvas>());
		instance.messageText.text = text;

		instance.acceptButton.onClick.AddListener(delegate
		{
			if (onAccept != null)
			{
				onAccept();
			}
			instance.Close();
		});

		instance.discardButton.onClick.AddListener(delegate
		{
			if (onDiscard != null)
			{
				onDiscard();
			}
			instance.Close();
		});

		return instance;
	}

	void Close()
	{
		UIManager.Remove(GetComponent<Canvas>());
		Destroy(gameObject);
	}
}
