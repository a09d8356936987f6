// Jobs J01-J08: the consent gate, the main menu, e-mail login, levels, sound, quality, policy/rate/links, localization.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuJobsTests : GameTest
{
	/// <summary>
	/// Read once, when the class is first used and before any test switches the language, so
	/// Dispose can put back the host's starting language after J08 sets German.
	/// </summary>
	static readonly SystemLanguage language = Application.systemLanguage;

	/// <summary>
	/// Restores the process-wide settings that tests change: the country variable, the quality
	/// names and the system language. base.Dispose comes last because its Assert.Empty throws when
	/// a frame-loop exception was recorded, and throwing first would skip these restores.
	/// </summary>
	public override void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_COUNTRY", null);
		// The J06 tests replace the engine's quality names, so three levels are put back for the
		// tests that follow.
		EngineHost.SetQualityNames("Fast", "Simple", "Good");
		EngineHost.SetSystemLanguage(language);
		base.Dispose();
	}

	/// <summary>
	/// Menu scenes are found through MenuCanvas. The consent gate scene, BeforeMenu, is found
	/// through PrivacyCanvas instead, and it is used whenever GameObject.Find returns nothing for
	/// MenuCanvas.
	/// </summary>
	static Transform Root => (GameObject.Find("MenuCanvas") ?? GameObject.Find("PrivacyCanvas")).transform;
	/// <summary>
	/// Transform.Find takes a slash path relative to the canvas. A wrong path gives null, and
	/// reading .gameObject on it then throws, so the test fails at that point.
	/// </summary>
	static GameObject Ui(string path) => Root.Find(path).gameObject;
	static string Scene => SceneManager.GetActiveScene().name;
	static MainMenu.State State => MainMenu.Instance.state;

	/// <summary>Clicks an object under the scene's canvas, or with "a:b:c" the path a/b/c from another root, then runs a frame.</summary>
	static void Press(string path)
	{
		// A colon marks a path from another root: "PrivacyPolicyUI(Clone):MainWindow:CloseButton"
		// becomes "PrivacyPolicyUI(Clone)/MainWindow/CloseButton" for GameObject.Find. This
		// reaches windows made outside the scene's canvas. Any path without a colon is looked up
		// under Root.
		EngineHost.Click(path.Contains(':') ? GameObject.Find(path.Replace(':', '/')) : Ui(path));
		EngineHost.Step();
	}

	/// <summary>
	/// The key is held for one frame and released in the next, so scripts that poll for a press and
	/// those that poll for a release each see their change in a frame of its own.
	/// </summary>
	static void Key(KeyCode key)
	{
		EngineHost.SetKey(key, true);
		EngineHost.Step();
		EngineHost.SetKey(key, false);
		EngineHost.Step();
	}

	/// <summary>
	/// GAME_COUNTRY is set before LoadScene so that scripts reading it during load see the test's
	/// country. Passing null removes the variable, which the gate theory uses as a failed lookup.
	/// The three frames let start-up code run before anything is checked.
	/// </summary>
	static void Start(string scene, string country = "US")
	{
		Environment.SetEnvironmentVariable("GAME_COUNTRY", country);
		EngineHost.LoadScene(scene);
		EngineHost.Step(3);
	}

	[Fact]
	public void J01_EuropeanConsentsThenMenuLoads()
	{
		// DE is a European country, so the gate shows its consent panel instead of loading
		// straight away.
		Start("BeforeMenu", "DE");
		var ok = Ui("ConsentPanel/OkButton").GetComponent<Button>();
		Assert.True(Ui("ConsentPanel").activeSelf);
		Assert.False(Ui("LoadingPanel").activeSelf);
		Press("ConsentPanel/OkButton"); // OK before the tick does nothing
		Assert.False(ok.interactable);
		Assert.Equal("BeforeMenu", Scene);

		// Ticking the toggle alone does three things: it enables OK, disables IAcceptButton and
		// stores privacy_policy_accept as 1, all before OK is pressed.
		Press("ConsentPanel/Toggle");
		Assert.True(ok.interactable);
		Assert.False(Ui("ConsentPanel/IAcceptButton").GetComponent<Button>().interactable);
		Assert.Equal(1, PlayerPrefs.GetInt("privacy_policy_accept"));

		Press("ConsentPanel/OkButton");
		Assert.False(Ui("ConsentPanel").activeSelf);
		// One frame after OK, the loading text reads like "Loading 40%". Five more frames finish
		// loading Menu.
		EngineHost.Step();
		Assert.Matches(@"^Loading \d+%$", Ui("LoadingPanel/Text").GetComponent<Text>().text);
		EngineHost.Step(5);
		Assert.Equal("Menu", Scene);
		Assert.Equal(MainMenu.State.Menu, State);
	}

	[Theory]
	[InlineData("US", false, "Menu", false)]
	[InlineData("DE", false, "BeforeMenu", true)]
	[InlineData("DE", true, "Menu", true)]
	[InlineData(null, false, "BeforeMenu", true)] // a failed lookup counts as Europe
	public void J01_CountryAndConsentDecideTheGate(string country, bool accepted, string scene, bool europe)
	{
		// Consent is set before the scene starts. With DE and consent already given, the gate
		// passes straight to Menu.
		if (accepted) ControllerGpdrData.IsAccept = true;
		Start("BeforeMenu", country);
		// The extra six frames give the gate time to load Menu when it lets the player through.
		EngineHost.Step(6);
		Assert.Equal(scene, Scene);
		Assert.Equal(europe, ControllerGpdrData.IsEurope);
		// IsAccept ends true exactly when Menu was reached. For US, passing the gate records
		// acceptance without asking anything.
		Assert.Equal(scene == "Menu", ControllerGpdrData.IsAccept);
	}

	[Fact]
	public void J01_WithdrawClearsConsentAndReturnsToTheGate()
	{
		// Consent given in advance lets FR start in Menu without going through the gate.
		ControllerGpdrData.IsAccept = true;
		Start("Menu", "FR");
		Press("Content/MainPanel/SettingsButton");
		Press("Content/SettingsPanel/GdprButton");
		Assert.Equal(MainMenu.State.GdprPanel, State);
		Press("Content/GdprPanel/WithdrawButton");
		Assert.True(Ui("Content/GdprWithdrawPanel").activeSelf);
		// No returns to Settings and leaves consent in place.
		Press("Content/GdprWithdrawPanel/NoButton");
		Assert.Equal(MainMenu.State.Settings, State);
		Assert.True(ControllerGpdrData.IsAccept);

		Press("Content/SettingsPanel/GdprButton");
		Press("Content/GdprPanel/BackButton");
		Assert.Equal(MainMenu.State.Menu, State);
		Press("Content/MainPanel/SettingsButton");
		Press("Content/SettingsPanel/GdprButton");
		Press("Content/GdprPanel/WithdrawButton");
		// Yes clears consent and shows the loading panel. Eight frames later the gate scene is
		// back with its consent panel up.
		Press("Content/GdprWithdrawPanel/YesButton");
		Assert.False(ControllerGpdrData.IsAccept);
		Assert.True(Ui("Content/LoadingPanel").activeSelf);
		EngineHost.Step(8);
		Assert.Equal("BeforeMenu", Scene);
		Assert.True(Ui("ConsentPanel").activeSelf);
	}

	[Theory]
	[InlineData("US", false)]
	[InlineData("DE", true)] // in the menu the panels only show the consent panel, they load nothing
	public void J01_MenuGdprButtonAndConsentOnlyInEurope(string country, bool europe)
	{
		Start("Menu", country);
		EngineHost.Step(6);
		Assert.Equal("Menu", Scene);
		Assert.Equal(europe, Ui("Content/ConsentPanel").activeSelf);
		Press("Content/MainPanel/SettingsButton");
		// The GDPR button in Settings follows the same country rule as the consent panel.
		Assert.Equal(europe, Ui("Content/SettingsPanel/GdprButton").activeSelf);
	}

	[Fact]
	public void J02_MainMenuSwitchesPanelsAndReachesTargets()
	{
		// Start defaults to US, so no consent panel covers the main panel.
		Start("Menu");
		Assert.Equal(MainMenu.State.Menu, State);
		Assert.True(Ui("Content/MainPanel").activeSelf);
		Assert.True(Ui("Content/MainPanel/ExitButton").activeSelf);

		Press("Content/MainPanel/SettingsButton");
		Assert.True(Ui("Content/SettingsPanel").activeSelf);
		// Escape on the settings panel returns to the Menu state.
		Key(KeyCode.Escape);
		Assert.Equal(MainMenu.State.Menu, State);
		Assert.Equal("Play", Ui("Content/MainPanel/PlayButton/Label").GetComponent<Text>().text);
		Press("Content/MainPanel/PlayButton");
		Assert.True(Ui("Content/LevelsPanel").activeSelf);
		Press("Content/LevelsPanel/BackButton");
		Press("Content/MainPanel/ExitButton");
		Assert.True(Ui("Content/ExitPanel").activeSelf);
		Key(KeyCode.Escape);
		Assert.True(Ui("Content/MainPanel").activeSelf);

		Press("Content/MainPanel/CollectionButton");
		Assert.True(GameObject.Find("CollectionUI(Clone)/MainWindow") != null);
		Key(KeyCode.Escape); // closes the window on top, not the menu
		Assert.Null(GameObject.Find("CollectionUI(Clone)/MainWindow"));
		Assert.Equal(MainMenu.State.Menu, State);

		// Gold is added first, so the profile's Gold text must follow
		// AchievementsManager.CurrentGold rather than some fixed value.
		AchievementsManager.AddGold(7);
		Press("Content/MainPanel/AchievementsButton");
		Assert.True(GameObject.Find("AchievementsCanvas/ProfileWindow") != null);
		Assert.Equal(AchievementsManager.CurrentGold.ToString(), GameObject.Find("AchievementsCanvas/ProfileWindow/Gold").GetComponent<Text>().text);
		Key(KeyCode.Escape); // closes the profile window on top, not the menu
		Assert.Null(GameObject.Find("AchievementsCanvas/ProfileWindow"));
		Assert.Equal(MainMenu.State.Menu, State);

		// ShopUI.shown and MultiplayerPanel.leaderboardShown are static counters that carry over
		// between tests. They are read before the clicks, and only the increase of one each is
		// checked.
		int shop = ShopUI.shown, board = MultiplayerPanel.leaderboardShown;
		Press("Content/MainPanel/ShopButton");
		Press("Content/MainPanel/LeaderboardButton");
		Assert.Equal((shop + 1, board + 1), (ShopUI.shown, MultiplayerPanel.leaderboardShown));
		Assert.False(AppInfo.Instance.proVersion);

		Press("Content/MainPanel/ExitButton");
		// EngineHost only records the quit, so the scene keeps running and the exit panel is still
		// there for No to close.
		Press("Content/ExitPanel/YesButton");
		Assert.True(EngineHost.QuitCalled);

		Press("Content/ExitPanel/NoButton");
		Press("Content/MainPanel/ITWUSButton");
		EngineHost.Step(6);
		Assert.Equal("ITWUS", Scene);
	}

	[Theory]
	[InlineData(RuntimePlatform.LinuxPlayer, true)]
	[InlineData(RuntimePlatform.WindowsPlayer, true)]
	[InlineData(RuntimePlatform.Android, false)]
	[InlineData(RuntimePlatform.IPhonePlayer, false)]
	public void J02_ExitButtonOnlyOnDesktop(RuntimePlatform platform, bool shown)
	{
		// The platform is set before Start because the menu decides on the Exit button when it
		// starts. Both desktop players show the button and both mobile platforms hide it.
		EngineHost.SetPlatform(platform);
		Start("Menu");
		Assert.Equal(shown, Ui("Content/MainPanel/ExitButton").activeSelf);
	}

	[Fact]
	public void J03_EmailLoginRegistersValidAddressOnly()
	{
		Start("Menu");
		Press("Content/MainPanel/EmailButton");
		Assert.Equal(MainMenu.State.Email, State);
		var field = Ui("Content/EmailPanel/EmailInputField").GetComponent<InputField>();
		// "player@mail" has no dot after the @ and is rejected. The field's text is replaced by
		// the error message, the state stays Email and nothing is registered.
		field.text = "player@mail";
		Press("Content/EmailPanel/ConfirmButton");
		Assert.Equal("Invalid e-mail...", field.text);
		Assert.False(AppUsers.IsRegistered);
		Assert.Equal(MainMenu.State.Email, State);

		// A complete address is accepted: it is stored under app_users_email and the menu goes
		// back to the main panel.
		field.text = "player@mail.com";
		Press("Content/EmailPanel/ConfirmButton");
		Assert.True(AppUsers.IsRegistered);
		Assert.Equal("player@mail.com", PlayerPrefs.GetString("app_users_email"));
		Assert.True(Ui("Content/MainPanel").activeSelf);
	}

	[Fact]
	public void J04_LevelGridLocksShowsStarsAndLoadsUnlockedLevel()
	{
		// Level 2 is unlocked and level 1 gets two stars, while level 3 keeps its default lock. A
		// locked button hides its label, which Look reports as "-", and all its stars, reported as
		// "off".
		LevelsInfo.SetStatus(2, true);
		LevelsInfo.SetProgress(1, 2);
		Start("Menu");
		Press("Content/MainPanel/PlayButton");
		var grid = Ui("Content/LevelsPanel/Grid").transform;
		Assert.Equal(new[] { "level1", "level2", "level3" }, grid.Cast<Transform>().Select(t => t.name));
		// Builds a summary string for the button at index i in three parts: the sprite name, then
		// the label text, then the star sprite names. For level 1 it reads "Unlocked 1
		// StarFill,StarFill,StarEmpty".
		string Look(int i)
		{
			var b = grid.GetChild(i);
			var label = b.Find("Label").GetComponent<Text>();
			return b.GetComponent<Image>().sprite.name + " " + (label.enabled ? label.text : "-") + " "
				+ string.Join(",", b.GetComponent<Level>().stars.Select(s => s.enabled ? s.sprite.name : "off"));
		}
		Assert.Equal("Unlocked 1 StarFill,StarFill,StarEmpty", Look(0));
		Assert.Equal("Unlocked 2 StarEmpty,StarEmpty,StarEmpty", Look(1));
		Assert.Equal("Locked - off,off,off", Look(2));

		// A click on locked level3 is ignored and the state stays Levels.
		Press("Content/LevelsPanel/Grid/level3");
		Assert.Equal(MainMenu.State.Levels, State);
		Press("Content/LevelsPanel/Grid/level2");
		Assert.True(Ui("Content/LoadingPanel").activeSelf);
		EngineHost.Step();
		Assert.Matches(@"^Loading \d+%$", Ui("Content/LoadingPanel/Text").GetComponent<Text>().text);
		EngineHost.Step(5);
		Assert.Equal("Level1", Scene);
		// Level 2 is played in the scene named Level1, and which level is running is kept in
		// LevelsInfo as 2.
		Assert.Equal(2, LevelsInfo.GetCurrentLevel());
	}

	[Fact]
	public void J04_StarsStoreTheLevelResult()
	{
		LevelsInfo.SetStatus(2, true);
		Start("Menu");
		Press("Content/MainPanel/PlayButton");
		Press("Content/LevelsPanel/Grid/level2");
		EngineHost.Step(6);
		// No result is stored for level 2 until the level ends.
		Assert.False(PlayerPrefs.HasKey("levelProgress2"));
		Named("Player").GetComponent<CharLife>().TakeDamage(1000); // the level ends with the player's death
		EngineHost.Step();
		// Dying right away earns no stars. The result goes under levelProgress2 as 0, and level
		// 1's key stays untouched, so results are filed under the level that was started.
		Assert.Equal("StarEmpty,StarEmpty,StarEmpty", string.Join(",", Find<Stars>().stars.Select(s => s.sprite.name)));
		Assert.True(PlayerPrefs.HasKey("levelProgress2"));
		Assert.Equal(0, LevelsInfo.GetProgress(2));
		Assert.False(PlayerPrefs.HasKey("levelProgress1"));
	}

	[Fact]
	public void J04_LevelsUIButtonsFollowTheSameLocks()
	{
		// LevelsUI is built in the menu at run time from a button template kept under Templates,
		// with three star images on the template. Opening the levels panel and stepping one frame
		// makes it fill its container.
		LevelsInfo.SetStatus(2, true);
		Start("Menu");
		var holder = Root.Find("Templates");
		var template = Build.Button("LevelButton", holder).gameObject;
		Build.Text("Label", template.transform);
		var levels = Build.Ui("LevelsUI", Ui("Content/LevelsPanel").transform);
		var button = template.Add<LevelButton>(("stars", new[] { Build.Image("S1", template.transform), Build.Image("S2", template.transform), Build.Image("S3", template.transform) }));
		levels.Add<LevelsUI>(("buttonPrefab", button), ("container", levels));
		Press("Content/MainPanel/PlayButton");
		EngineHost.Step();
		var labels = levels.transform.Cast<Transform>().Select(t => t.Find("Label").GetComponent<Text>());
		Assert.Equal(new[] { "1", "2", "3" }, labels.Select(t => t.text));
		// Only locked level3 has its label disabled, the same rule as the scene's own level grid.
		Assert.Equal(new[] { true, true, false }, labels.Select(t => t.enabled));

		// These buttons react to PointerUp rather than to a click. Locked level3 does nothing,
		// while level2 loads Level1.
		EngineHost.PointerUp(levels.transform.Find("level3").gameObject, Vector2.zero);
		Assert.Equal(MainMenu.State.Levels, State);
		EngineHost.PointerUp(levels.transform.Find("level2").gameObject, Vector2.zero);
		EngineHost.Step(6);
		Assert.Equal("Level1", Scene);
	}

	[Fact]
	public void J05_VolumesAreSavedAndComeBackAtNextStart()
	{
		Start("Menu");
		Press("Content/MainPanel/SettingsButton");
		// Setting the slider changes MSound.volume at once, without waiting for a frame.
		Ui("Content/SettingsPanel/SoundSlider").GetComponent<Slider>().value = 0.25f;
		Assert.Equal(0.25f, MSound.volume);
		// The music button toggles music to 0. It swaps the On and Off icons, silences the MMusic
		// AudioSource and saves both volumes to PlayerPrefs.
		Press("Content/SettingsPanel/MusicButton");
		Assert.Equal(0f, MMusic.volume);
		Assert.True(Ui("Content/SettingsPanel/MusicButton/Off").activeSelf);
		Assert.False(Ui("Content/SettingsPanel/MusicButton/On").activeSelf);
		Assert.Equal(0f, GameObject.Find("MMusic").GetComponent<AudioSource>().volume);
		Assert.Equal((0.25f, 0f), (PlayerPrefs.GetFloat("SoundVolume"), PlayerPrefs.GetFloat("MusicVolume")));

		MSound.volume = MMusic.volume = 1f; // a new run starts with the defaults
		Start("Menu");
		// The second start reads the saved 0.25 and 0 back from PlayerPrefs into the static
		// volumes.
		Assert.Equal((0.25f, 0f), (MSound.volume, MMusic.volume));
		Press("Content/MainPanel/SettingsButton");
		Assert.Equal(0.25f, Ui("Content/SettingsPanel/SoundSlider").GetComponent<Slider>().value);
		// The sound button mutes sound to 0, while the music button turns music from 0 back to 1,
		// which is read through AppInfo.Instance.MusicVolume.
		Press("Content/SettingsPanel/SoundButton");
		Press("Content/SettingsPanel/MusicButton");
		Assert.Equal((0f, 1f), (MSound.volume, AppInfo.Instance.MusicVolume));
	}

	[Fact]
	public void J06_QualityDropdownSavesAndAppliesChoice()
	{
		// The engine gets five quality names, yet the dropdown still lists Auto and three fixed
		// names, so its options do not come from the engine's list.
		EngineHost.SetQualityNames("Very Low", "Low", "Medium", "High", "Ultra");
		Start("Menu");
		Press("Content/MainPanel/SettingsButton");
		var drop = Ui("Content/SettingsPanel/QualityDropdown").GetComponent<Dropdown>();
		Assert.Equal(new[] { "Auto", "Fast", "Simple", "Good" }, drop.options.Select(o => o.text));
		Assert.Equal("Auto", drop.captionText.text);
		// Choosing index 2, "Simple", stores 2 and sets quality level 1, because index 0 is Auto
		// and the other entries are one ahead of the engine level.
		drop.value = 2;
		Assert.Equal(2, PlayerPrefs.GetInt("QualitySettings"));
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Equal("Simple", drop.captionText.text);
	}

	[Theory]
	[InlineData(new[] { "Fast" }, 0, 0)]
	[InlineData(new[] { "Fast", "Simple" }, 0, 1)] // auto on this machine's memory with two levels
	[InlineData(new[] { "Fast", "Simple", "Good" }, 3, 2)]
	[InlineData(new[] { "Fast", "Simple", "Good" }, 9, 2)] // clamped to the last level
	public void J06_SavedChoiceAppliedAtStart(string[] names, int saved, int level)
	{
		// A saved value above 0 is reduced by one and clamped to the last engine level: 3 gives 2,
		// and 9 gives 8, clamped to 2. A saved 0 is Auto, which picks the level itself.
		EngineHost.SetQualityNames(names);
		PlayerPrefs.SetInt("QualitySettings", saved);
		Start("Menu");
		Assert.Equal(level, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void J07_PolicyWindowClosingRecordsAcceptance()
	{
		Start("Menu");
		Press("Content/MainPanel/SettingsButton");
		// The check mark stays off until the policy has been closed once. Opening the window stops
		// time.
		Assert.False(Ui("Content/SettingsPanel/PrivacyPolicyButton/Check").activeSelf);
		Press("Content/SettingsPanel/PrivacyPolicyButton");
		Assert.NotNull(GameObject.Find("PrivacyPolicyUI(Clone)/MainWindow"));
		Assert.Equal(0f, Time.timeScale);

		Press("PrivacyPolicyUI(Clone):MainWindow:CloseButton");
		Assert.Null(GameObject.Find("PrivacyPolicyUI(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("AcceptPrivacyPolicy"));
		Assert.True(Ui("Content/SettingsPanel/PrivacyPolicyButton/Check").activeSelf);
		// Time comes back to 1 only after two more frames, and the menu stays in Settings.
		EngineHost.Step(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(MainMenu.State.Settings, State);
	}

	[Fact]
	public void J07_EscapeClosesPolicyOnlyWhenOnTop()
	{
		Start("Menu");
		Press("Content/MainPanel/SettingsButton");
		Press("Content/SettingsPanel/PrivacyPolicyButton");
		// A dialog opened over the policy window takes the Escape key, so the policy stays open
		// and is not yet accepted.
		DialogWindow.Show("Covering window", null);
		Key(KeyCode.Escape);
		Assert.NotNull(GameObject.Find("PrivacyPolicyUI(Clone)"));
		Assert.Equal(0, PlayerPrefs.GetInt("AcceptPrivacyPolicy"));
		Press("DialogWindow(Clone):Window:DiscardButton");
		// With the dialog discarded, Escape closes the policy and records acceptance, just as the
		// close button does.
		Key(KeyCode.Escape);
		Assert.Null(GameObject.Find("PrivacyPolicyUI(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("AcceptPrivacyPolicy"));
		Assert.Equal(MainMenu.State.Settings, State);
	}

	[Fact]
	public void J07_RateAsksThenOpensStoreAndLinksOpenTheirUrls()
	{
		Start("Menu");
		Press("Content/MainPanel/RateButton");
		Assert.Equal("Did you like our app?", GameObject.Find("DialogWindow(Clone)/Window/Message").GetComponent<Text>().text);
		// Discarding the rate question opens no URL.
		Press("DialogWindow(Clone):Window:DiscardButton");
		Assert.Empty(EngineHost.OpenedUrls);
		Press("Content/MainPanel/RateButton");
		// Accepting closes the dialog and opens the store URL. The three URLs are then expected in
		// click order: AppUrl, FacebookPublicUrl, AccountUrl.
		Press("DialogWindow(Clone):Window:AcceptButton");
		Assert.Null(GameObject.Find("DialogWindow(Clone)"));
		Press("Content/MainPanel/FollowUsButton");
		Press("Content/MainPanel/MoreAppsButton");
		var app = AppInfo.Instance;
		Assert.Equal(new[] { app.AppUrl, app.FacebookPublicUrl, app.AccountUrl }, EngineHost.OpenedUrls);
	}

	[Theory]
	[InlineData("read our policy", "read our policy", 5, 15)] // the comment's example; a key with no text shows itself
	[InlineData("PrivacyPolicyLink", "Read our privacy policy", 9, 23)]
	[InlineData("Loading", "Loading...", 0, 10)] // one word: from the start
	public void J08_LocalizedTextAndUnderlineOfLastTwoWords(string key, string text, int start, int end)
	{
		// German has no data, so Languages falls back to English.
		EngineHost.SetSystemLanguage(SystemLanguage.German); // not in the data: English
		Start("Menu");
		Assert.Equal("English", Languages.Current);
		var label = Build.Text("Label", Root);
		var underline = label.gameObject.AddComponent<Underline>();
		// The key is set after Underline is added. One frame then sets the text and the underline
		// range, which covers the last two words to the end of the text: "Read our privacy policy"
		// gives 9 to 23.
		label.gameObject.Add<XLocalizeMod>(("Key", key));
		EngineHost.Step();
		Assert.Equal(text, label.text);
		Assert.Equal((start, end), (underline.underlineStart, underline.underlineEnd));
	}
}
