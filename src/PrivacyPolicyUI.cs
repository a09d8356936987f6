/*
 * Shows a single privacy-policy window on request. ShowStatic and CloseStatic reuse a window
 * already in the scene, or instantiate the prefab from Resources, before calling Show or Close.
 * Show brings the canvas to the front through UIManager, enters the MAIN state and pauses the app.
 * Close records acceptance, unregisters the canvas and destroys the window, so the next ShowStatic
 * has to find or create one again.
 */
using UnityEngine;
using System.IO;

public class PrivacyPolicyUI : MonoBehaviour {
    public enum PrivacyPolicyUIState
    {
        NOVIS,
        MAIN
    }

    private const string PATH_TO_PREFAB     = "PrivacyPolicy";
    private const string PREFAB_NAME        = "PrivacyPolicyUI";


    public RectTransform mainWindow;

    private static PrivacyPolicyUI instance;

    public PrivacyPolicyUIState state;
    private Canvas canvas;

    public static PrivacyPolicyUI Instance {
        get {
            return instance;
        }
    }

    public static void ShowStatic()
    {
        if (Instance == null)
        {
            Init();
        }

        Instance.Show();
    }

    public static void CloseStatic()
    {
        if (Instance == null)
        {
            Init();
        }

        Instance.Close();
    }

    private static void Init()
    {
        PrivacyPolicyUI tempInstance = FindObjectOfType<PrivacyPolicyUI>();
        if (tempInstance != null)
        {
            instance = tempInstance;
        }
        else
        {
            tempInstance = Resources.Load<PrivacyPolicyUI>(Path.Combine(PATH_TO_PREFAB, PREFAB_NAME));
            instance = Instantiate(tempInstance);
        }
    }

    void Awake () {
        canvas = GetComponent<Canvas>();
	}
	
	public void Show()
    {
        UIManager.SetToFront(canvas);
        ChangeState(PrivacyPolicyUIState.MAIN);

        AppInfo.Instance.Pause = true; // экземпляр AppInfo 100% существует
    }

    public void Close()
    {
        // Closing the window counts as accepting the policy, whether it closes through a button or
        // through the Escape key in Update.
        PrivacyPolicyButtonController.AcceptPrivatePolicy();
        mainWindow.gameObject.SetActive(false);
        UIManager.Remove(canvas);
        Destroy(gameObject);
    }

    void UpdateUI()
    {
    }

    public bool isAccessOpen(string id)
    {
        return false;
    }

    /// <summary>
    /// The isTopWindow check keeps Escape from closing this window while another UI window covers
    /// it.
    /// </summary>
    void Update () {
        // закрываем по кнопке "Назад" для Android
        if (UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    /// <summary>
    /// NOVIS only hides mainWindow, while MAIN shows it and runs UpdateUI.
    /// </summary>
    private void ChangeState(PrivacyPolicyUIState state)
    {
        this.state = state;

        mainWindow.gameObject.SetActive(state == PrivacyPolicyUIState.MAIN);

        switch (state)
        {
            case PrivacyPolicyUIState.NOVIS:

                break;

            case PrivacyPolicyUIState.MAIN:
                UpdateUI();
                break;
        }
    }
}
