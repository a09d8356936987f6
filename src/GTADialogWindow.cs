/*
 * Builds a quest offer dialog from a prefab loaded from Resources, fills its texts, and wires each
 * shown button to run its callback and then close. While open it sets the pause flag every frame.
 * Closing reports the whole seconds since the last Show, removes the canvas, clears the pause and
 * destroys the dialog.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GTADialogWindow : MonoBehaviour
{
	/// <summary>
	/// Static and shared, so a second Show before Close overwrites the start time.
	/// </summary>
	private static int TimeOpenQuestPanel = 0;
	public Button acceptButton;
	public Button discardButton;

	public Text expText;

	public Text goldText;

	public Text titleText;

	public Text descrText;

	public static GTADialogWindow Show(string title, string descr, int goldAward, int xpAward, AcceptHadler OnAccept = null, DiscardHandler OnDiscard = null)
	{
		// Truncated to whole seconds, so 3.9 is stored as 3.
		TimeOpenQuestPanel = (int)Time.unscaledTime;
		GTADialogWindow dialog = Resources.Load<GTADialogWindow>("GTADialogWindow");

		GTADialogWindow instance = Instantiate(dialog);
		UIManager.SetToFront(instance.GetComponent<Canvas>());
		instance.transform.localScale = Vector3.one;
		instance.transform.SetAsLastSibling();

		// A button whose handler is null stays hidden.
		instance.discardButton.gameObject.SetActive(OnDiscard != null);
		instance.acceptButton.gameObject.SetActive(OnAccept != null);
		instance.acceptButton.onClick.AddListener(delegate
		{
			if (OnAccept != null)
			{
				OnAccept();
			}

			instance.Close();
		});

		instance.discardButton.onClick.AddListener(delegate
		{
			if (OnDiscard != null)
			{
				OnDiscard();
			}

			instance.Close();
		});


		instance.descrText.text = descr;
		instance.titleText.text = title;
		instance.goldText.text = goldAward.ToString();
		instance.expText.text = xpAward.ToString();

		AppInfo.Instance.Pause = true;

		return instance;
	}

	private void Update()
	{
		// Set every frame, so anything that clears the pause while the dialog is open is undone on
		// the next frame.
		AppInfo.Instance.Pause = true;
	}

	void Close()
	{
		// Opened at 12 and closed at 20.4 reports 20 minus 12, which is 8.
		MediatorUnityAnalytics.TimeOpeningQuestPanel((int)Time.unscaledTime - TimeOpenQuestPanel);

		UIManager.Remove(GetComponent<Canvas>());
		// Stops the pausing Update, which could otherwise run once more before the destroy takes effect.
		enabled = false;
		AppInfo.Instance.Pause = false;
		Destroy(gameObject);
	}

	public delegate void AcceptHadler();

	public delegate void DiscardHandler();
}
