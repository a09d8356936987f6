/*
 * The collection window. ShowStatic reuses a window already in the scene, or instantiates the
 * prefab from Resources, and shows it in front through UIManager. The close button, or Escape while
 * it is on top, hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionUI : MonoBehaviour
{
	private const string PREFAB_NAME = "CollectionUI";

	public RectTransform mainWindow;
	public Button closeButton;

	private static CollectionUI instance;
	private Canvas canvas;

	public static void ShowStatic()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<CollectionUI>();
		}
		if (instance == null)
		{
			instance = Instantiate(Resources.Load<CollectionUI>(PREFAB_NAME));
		}
		instance.Show();
	}

	void Awake()
	{
		canvas = GetComponent<Canvas>();
		closeButton.onClick.AddListener(Close);
	}

	void Show()
	{
		UIManager.SetToFront(canvas);
		mainWindow.gameObject.SetActive(true);
	}

	void Close()
	{
		mainWindow.gameObject.SetActive(false);
		UIManager.Remove(canvas);
	}

	void Update()
	{
		if (mainWindow.gameObject.activeSelf && UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape))
		{
			Close();
		}
	}
}
