/*
 * Runs the main menu as a state machine: each State value has one panel, ChangeState records the
 * state and leaves only its panel active, and BackButton moves each state to the one behind it.
 * Startup goes Awake, Start, Loading, PostGprd, which either shows a one-time no-internet notice
 * or calls BackButton from Init to reach Social or Menu. Escape triggers BackButton only while
 * this canvas is UIManager's top window. Button handlers log analytics and hand off to other
 * systems; level loads switch to the Loading panel and delegate to LevelsInfo.
 */
using UnityEngine;
using UnityEngine.UI;



public class MainMenu : MonoBehaviour 
{
	/// <summary>
	/// ChangeState turns on exactly one panel for each of these ten values.
	/// </summary>
	public enum State
	{
		Init,
		GdprPanel,
		GdprWithdraw,
		Social,
		Email,
		Menu,
		Settings,
		Levels,
		Loading,
		Exit
	}
	public GameObject GpdrPanel;
	public GameObject GpdrWithdraw;
	public GameObject initPanel;
	public GameObject mainPanel;
	public GameObject settingsPanel;
	public GameObject levelsPanel;
	public GameObject exitPanel;
	public GameObject loadingPanel;
	public GameObject socialPanel;
	public GameObject emailPanel;

	public GameObject facebookButtonH, facebookButtonV;
	public GameObject itwusButton;
	public GameObject shopButton;

	public Button exitButton;

	public bool tutorial;

	public bool requireInternet;
	public bool login;
	public Text notify;
	public GameObject confirmButton;
	public InputField emailInputField;

	public OpenURL followUsButton;
	public OpenURL moreAppsButton;

	/// <summary>
	/// BackButton switches on this value; ChangeState keeps it in step with the visible panel.
	/// </summary>
	public State state;

	public static MainMenu Instance;
	private Canvas canvas;

	/// <summary>
	/// Static, so they outlive scene reloads: the no-internet notice and the Init-path social offer
	/// each appear at most once per run.
	/// </summary>
	private static bool noInternetWindowShowed = false;
	private static bool socialPanelShowed = false;

	/// <summary>
	/// Persisted flag that stays false until the first exit from Social, so the interstitial is
	/// skipped that first time and allowed on later exits.
	/// </summary>
	private static bool ShowDiscardADS {
		get {
			return PlayerPrefs.GetInt ("ShowDiscardADS", 0) == 1;
		}
		set {
			PlayerPrefs.SetInt ("ShowDiscardADS", value ? 1 : 0);
		}
	}
	void Awake()
	{
		// Level and LevelButton reach the menu through this instance to load levels.
		Instance = this;
		Languages.Init();
		canvas = GetComponent<Canvas>();
	}
	
	// Use this for initialization
	void Start()
	{
		shopButton.SetActive (Shop.Instance.useShop);
		AppInfo.Instance.Pause = false;

		// Registering as top window is what lets Update react to Escape.
		UIManager.SetToFront (GetComponent<Canvas> ());

		Loading();
		if (Application.platform == RuntimePlatform.LinuxPlayer
			|| Application.platform == RuntimePlatform.WindowsPlayer
			|| Application.platform == RuntimePlatform.OSXPlayer)
		{
			// The exit button is offered only on desktop standalone players.
			exitButton.gameObject.SetActive(true);
		}
		else
		{
			exitButton.gameObject.SetActive(false);
		}

		followUsButton.URL = AppInfo.Instance.FacebookPublicUrl;
		moreAppsButton.URL = AppInfo.Instance.AccountUrl;
	}
	
	// Update is called once per frame
	void Update()
	{
		// When another canvas is on top, Escape is left to that window.
		if (!UIManager.isTopWindow (canvas))
		{
			return;
		}
		AppInfo.Instance.Pause = false;
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackButton();
		}
	}
	
	private void Loading()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.runInBackground = true;
		AppInfo.Instance.Pause = false;
		
		initPanel.SetActive(false);
		mainPanel.SetActive(false);
		settingsPanel.SetActive(false);
		levelsPanel.SetActive(false);
		exitPanel.SetActive(false);

		notify.text = XLocalization.Get("Loading");
		confirmButton.SetActive(false);
		PostGprd();
	}
	
	private void PostGprd()
	{
		initPanel.SetActive(true);

		// Internet required, unreachable and not yet reported: show the notice and confirm button
		// and stay put; in every other case BackButton advances from Init.
		if (requireInternet && Application.internetReachability == NetworkReachability.NotReachable && !noInternetWindowShowed)
		{
			notify.text = XLocalization.Get("WifiConnectionRequire");
			confirmButton.SetActive(true);
			noInternetWindowShowed = true;
		}
		else
		{
			BackButton();
		}
	}
	
	public void PlayButton()
	{
		MediatorUnityAnalytics.ClickButton ("play_button");
		// With levels, open the level grid; without, load build scene 0 through LevelsInfo.
		if (LevelsInfo.HasLevels)
		{
			state = State.Levels;
			LevelsButton ();
		}
		else 
		{
			LoadLevel (0);
		}
	}

	public void LoadLevel (int id)
	{
		// The loading panel is shown before the async load begins.
		ChangeState(State.Loading);
		LevelsInfo.LoadLevel (id);
	}

	public void LevelsButton ()
	{
		ChangeState(State.Levels);
	}
	
	public void SettingsButton()
	{
		MediatorUnityAnalytics.ClickButton ("setting_button");
		ChangeState(State.Settings);
	}

	public void AchievementsButton()
	{
		MediatorUnityAnalytics.ClickButton ("achievements_button");
		if (AchievementsUI.Instance != null) {
			AchievementsUI.Instance.ShowProfileWindow ();
		}
	}

	public void ExitButton()
	{
		MediatorUnityAnalytics.ClickButton ("exit_button");
    Application.Quit();
	}

	public void OpenGdprPanel()
	{
		ChangeState (State.GdprPanel);
	}

	public void OpenGdprWithDraw()
	{
		ChangeState (State.GdprWithdraw);
	}

	
	public void BackButton()
	{
		MediatorUnityAnalytics.ClickButton ("back_button");
		// Menu leads to the Exit confirmation and Exit back to Menu; Loading has no case, so back
		// does nothing while loading.
		switch (state)
		{
		case State.Init:
			// Social is offered only with login on, the user unregistered and the panel not yet
			// shown this run.
			if ((login && !AppUsers.IsRegistered) && (!socialPanelShowed))
				ChangeState (State.Social);
			else
				ChangeState (State.Menu);
			break;
		case State.GdprPanel:
			ChangeState (State.Menu);
			break;
		case State.GdprWithdraw:
			ChangeState (State.Settings);
			break;
		case State.Social:
			ChangeState (State.Menu);
			if (AdsManager.Instance != null && ShowDiscardADS) {
				MediatorUnityAnalytics.ShowInterstitialAds();
				AdsController.ShowInterstitials ();
				AdsManager.Instance.ShowInterstitial();
			}
			ShowDiscardADS = true;
			break;
		case State.Email:
			ChangeState (State.Social);
			break;
		case State.Menu:
			ChangeState(State.Exit);
			break;
		case State.Levels:
			ChangeState(State.Menu);
			break;
		case State.Settings:
			ChangeState(State.Menu);
			break;
		case State.Exit:
			ChangeState(State.Menu);
			break;
		}
	}

	private void ChangeState (State state)
	{
		// The parameter hides the field, so this. is needed to store it.
		this.state = state;

		GpdrPanel.SetActive (state == State.GdprPanel);
		GpdrWithdraw.SetActive (state == State.GdprWithdraw);
		initPanel.SetActive(state == State.Init);
		mainPanel.SetActive(state == State.Menu);
		settingsPanel.SetActive(state == State.Settings);
		levelsPanel.SetActive(state == State.Levels);
		exitPanel.SetActive(state == State.Exit);
		loadingPanel.SetActive(state == State.Loading);
		socialPanel.SetActive(state == State.Social);
		emailPanel.SetActive(state == State.Email);

		switch (state)
		{
		case State.Init:
			break;
		case State.Social:
			// The only state with a side effect; this flag stops the Init path from offering
			// Social again.
			socialPanelShowed = true;
			break;
		case State.Email:
			break;
		case State.Menu:
			break;
		case State.Levels:
			break;
		case State.Settings:
			break;
		case State.Exit:
			break;
		}
	}
	
	public void FBButton_OnClick ()
	{
		MediatorUnityAnalytics.ClickButton ("FBButton_OnClick");
	}
	
	public void EmailButton_OnClick()
	{
		ChangeState (State.Email);
	}

	public void ConfirmEmailButton_OnClick()
	{
		string email = emailInputField.text;
		RegexUtilities util = new RegexUtilities();
		// A valid address goes to AppUsers with EmailHandleSuccess, which returns to Menu, as
		// success callback; invalid input is replaced by a message in the field itself.
		if (util.IsValidEmail(email))
		{
			AppUsers.Instance.LoginEmailAndRegisterUser (email, EmailHandleSuccess, null);
		} else 
		{
			emailInputField.text = "Invalid e-mail...";
		}
	}
	
	private void FBHandleSuccess()
	{
		ChangeState (State.Menu);
		// Returns to Menu, then shares a message with AppUrl inserted at {0}.
		Sharing.Instance.FBShare(string.Format("I play this cool game. {0} #mobilegames ", AppInfo.Instance.AppUrl));
	}
	
	private void EmailHandleSuccess()
	{
		ChangeState (State.Menu);
	}
	
	public void ITWUSButton_OnClick()
	{
		LevelLoader.Instance.LoadLevel ("ITWUS", false);
	}

	public void ShopButton_OnClick()
	{
		ShopUI.Show ();
	}

	public void LeaderboardButton_OnClick()
	{
		MediatorUnityAnalytics.ClickButton ("LeaderboardButton_OnClick");
		MultiplayerPanel.ShowLeaderboard();
	}

	public void VKButton_OnClick()
	{
		MediatorUnityAnalytics.ClickButton ("VKButton_OnClick");
	}

	public void CollectionButton_OnClick()
	{
		CollectionUI.ShowStatic ();
	}
}
