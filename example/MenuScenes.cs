// The start scenes: BeforeMenu (the consent gate) and Menu (main menu, settings, levels, GDPR, e-mail), built in code.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The consent gate: the privacy panels decide between the consent panel and loading the menu.</summary>
	public static void BeforeMenu()
	{
		// Builds one canvas whose loading panel is shared with the consent panel.
		var canvas = Build.Canvas("PrivacyCanvas").gameObject;
		var loading = Build.Image("LoadingPanel", canvas.transform).gameObject;
		Build.Text("Text", loading.transform, "Loading...");
		// The consent panel and withdraw panel both come from MenuPanel, so they start hidden, and
		// isBeforeMenu marks this as the gate scene.
		canvas.Add<ControllerPrivacyPolicyPanels>(("isBeforeMenu", true), ("mainPanel", ConsentPanel(canvas.transform, loading)),
			("LoadingPanel", loading), ("WithdrawPanel", MenuPanel("WithdrawPanel", canvas.transform)));
	}

	/// <summary>The main menu on its canvas with every panel it switches, and the windows its buttons open.</summary>
	public static void Menu()
	{
		var canvas = Build.Canvas("MenuCanvas").gameObject;
		var c = Build.Ui("Content", canvas.transform).transform;
		canvas.Add<UIManager>(("mainPanel", c), ("bannerPanel", Build.Ui("Banner", canvas.transform).transform));
		var menu = canvas.AddComponent<MainMenu>();
		// One delegate for every back, no and confirm button below.
		UnityAction back = menu.BackButton;

		// Every panel is made hidden. They are handed to MainMenu at the end.
		var init = MenuPanel("InitPanel", c);
		var main = MenuPanel("MainPanel", c);
		var settings = MenuPanel("SettingsPanel", c);
		var levels = MenuPanel("LevelsPanel", c);
		var exit = MenuPanel("ExitPanel", c);
		var loading = MenuPanel("LoadingPanel", c);
		var social = MenuPanel("SocialPanel", c);
		var email = MenuPanel("EmailPanel", c);
		var gdpr = MenuPanel("GdprPanel", c);
		var withdraw = MenuPanel("GdprWithdrawPanel", c);
		Build.Text("Text", loading.transform, "Loading...");

		// Main panel.
		Build.Text("Label", MenuBtn("PlayButton", main, menu.PlayButton).transform).gameObject.Add<XLocalizeMod>(("Key", "Play"));
		MenuBtn("SettingsButton", main, menu.SettingsButton);
		MenuBtn("AchievementsButton", main, menu.AchievementsButton);
		MenuBtn("LeaderboardButton", main, menu.LeaderboardButton_OnClick);
		MenuBtn("CollectionButton", main, menu.CollectionButton_OnClick);
		MenuBtn("EmailButton", main, menu.EmailButton_OnClick);
		Build.Image("RateButton", main.transform).gameObject.AddComponent<RateButton>();
		// The button is made with no click, then wired to its own OpenURL component, which is
		// returned for the menu's fields.
		OpenURL Link(string name) { var b = MenuBtn(name, main, null); var u = b.gameObject.AddComponent<OpenURL>(); b.onClick.AddListener(u.OnClick); return u; }
		// Set returns the MainMenu, so the calls chain. The fields take OpenURL components,
		// GameObjects and, for exitButton, the Button itself, and each must match its field's
		// type.
		menu.Set("followUsButton", Link("FollowUsButton")).Set("moreAppsButton", Link("MoreAppsButton"))
			.Set("shopButton", MenuBtn("ShopButton", main, menu.ShopButton_OnClick).gameObject)
			.Set("itwusButton", MenuBtn("ITWUSButton", main, menu.ITWUSButton_OnClick).gameObject)
			.Set("exitButton", MenuBtn("ExitButton", main, back));

		// Init (notice and confirm), exit question, social and e-mail login.
		menu.Set("notify", Build.Text("Notify", init.transform)).Set("confirmButton", MenuBtn("ConfirmButton", init, back).gameObject);
		MenuBtn("YesButton", exit, menu.ExitButton);
		MenuBtn("NoButton", exit, back);
		menu.Set("facebookButtonH", MenuBtn("FacebookButtonH", social, menu.FBButton_OnClick).gameObject)
			.Set("facebookButtonV", MenuBtn("FacebookButtonV", social, menu.FBButton_OnClick).gameObject);
		MenuBtn("VKButton", social, menu.VKButton_OnClick);
		MenuBtn("EmailButton", social, menu.EmailButton_OnClick);
		MenuBtn("BackButton", social, back);
		// The e-mail field has no text or placeholder children.
		menu.Set("emailInputField", Build.Ui("EmailInputField", email.transform).AddComponent<InputField>());
		MenuBtn("ConfirmButton", email, menu.ConfirmEmailButton_OnClick);
		MenuBtn("BackButton", email, back);

		// Settings: sound (kept on the canvas so the saved volumes come back at start), quality, GDPR, privacy policy.
		var s = settings.transform;
		// Sound settings sit on the canvas rather than on the hidden settings panel.
		var sound = canvas.AddComponent<SoundSettings>();
		// The slider's value is dropped, and the callback takes none, so it reads the slider
		// itself.
		Slider Volume(string name, UnityAction changed) { var sl = Build.Ui(name, s).AddComponent<Slider>(); sl.onValueChanged.AddListener(_ => changed()); return sl; }
		sound.musicVolume = Volume("MusicSlider", sound.MusicSlider_OnUpdate);
		sound.soundVolume = Volume("SoundSlider", sound.SoundSlider_OnUpdate);
		var soundBtn = MenuBtn("SoundButton", settings, sound.Sound).transform;
		var musicBtn = MenuBtn("MusicButton", settings, sound.Music).transform;
		// Each toggle button holds an On and an Off image.
		sound.soundOn = Build.Image("On", soundBtn).gameObject; sound.soundOff = Build.Image("Off", soundBtn).gameObject;
		sound.musicOn = Build.Image("On", musicBtn).gameObject; sound.musicOff = Build.Image("Off", musicBtn).gameObject;
		var quality = Build.Ui("QualityDropdown", s);
		quality.Add<Dropdown>(("captionText", Build.Text("Label", quality.transform)));
		quality.AddComponent<QualitySettingsDropDownUI>();
		// The GDPR button opens the GDPR panel and also carries GdprActiveEurope.
		MenuBtn("GdprButton", settings, menu.OpenGdprPanel).gameObject.AddComponent<GdprActiveEurope>();
		var policy = MenuBtn("PrivacyPolicyButton", settings, null);
		var policyLabel = Build.Text("Label", policy.transform).gameObject;
		policyLabel.AddComponent<Underline>();
		policyLabel.Add<XLocalizeMod>(("Key", "PrivacyPolicyLink"));
		// The button is made with no click, then wired to its controller's
		// ShowWindowPrivacyPolicy. The check image is kept for the controller.
		var policyCtrl = policy.gameObject.Add<PrivacyPolicyButtonController>(("privacyPolicyAcceptImage", Build.Image("Check", policy.transform).gameObject));
		policy.onClick.AddListener(policyCtrl.ShowWindowPrivacyPolicy);
		MenuBtn("BackButton", settings, back);

		// GDPR: the info panel opens the withdraw question; yes withdraws consent, no goes back.
		var open = MenuBtn("WithdrawButton", gdpr, menu.OpenGdprWithDraw).gameObject;
		open.AddComponent<GdprOpenWithdraw>();
		// Buttons made with a null click get their listeners from the component added to them.
		MenuBtn("BackButton", gdpr, null).gameObject.AddComponent<GdprAddBackListener>();
		MenuBtn("YesButton", withdraw, null).gameObject.AddComponent<GdprAddWithdrawYes>();
		MenuBtn("NoButton", withdraw, null).gameObject.AddComponent<GdprAddBackListener>();
		// A second panel controller lives in the menu. It has its own consent panel and the shared
		// loading panel, and leaves isBeforeMenu at its default.
		Build.Ui("PrivacyPolicyPanels", c).Add<ControllerPrivacyPolicyPanels>(("mainPanel", ConsentPanel(c, loading)),
			("LoadingPanel", loading), ("WithdrawPanel", withdraw));

		// Levels: the grid of Level buttons made from a template kept under an inactive holder.
		var templates = Build.Ui("Templates", canvas.transform);
		// The holder is hidden before the template is made, so the Level template never shows.
		templates.SetActive(false);
		var level = Build.Button("Level", templates.transform).gameObject;
		Build.Text("Label", level.transform);
		level.Add<Level>(("stars", new[] { Build.Image("Star1", level.transform), Build.Image("Star2", level.transform), Build.Image("Star3", level.transform) }),
			("unlockImage", new Sprite { name = "Unlocked" }), ("lockImage", new Sprite { name = "Locked" }), ("fill", new Sprite { name = "StarFill" }), ("empty", new Sprite { name = "StarEmpty" }));
		// Three levels with stars. LevelsInfo copies the template's Level into the Grid under the
		// levels panel.
		Build.Ui("LevelsInfo", c).Add<LevelsInfo>(("hasLevels", true), ("onlyOneLvlsScene", true), ("levelsCount", 3), ("useStars", true),
			("buttonPrefab", level.GetComponent<Level>()), ("container", Build.Ui("Grid", levels.transform)));
		MenuBtn("BackButton", levels, back);

		// Handed over last, after every panel exists. GpdrPanel and GpdrWithdraw are the names as
		// they stand.
		menu.Set("initPanel", init).Set("mainPanel", main).Set("settingsPanel", settings).Set("levelsPanel", levels).Set("exitPanel", exit)
			.Set("loadingPanel", loading).Set("socialPanel", social).Set("emailPanel", email).Set("GpdrPanel", gdpr).Set("GpdrWithdraw", withdraw);

		// The profile window the Achievements button opens, the quality system and the menu music.
		var ach = Build.Canvas("AchievementsCanvas").gameObject;
		var profile = MenuPanel("ProfileWindow", ach.transform).transform;
		// The profile window starts hidden because it comes from MenuPanel.
		ach.Add<AchievementsUI>(("profileWindow", profile.gameObject), ("levelText", Build.Text("Level", profile)), ("xpText", Build.Text("Xp", profile)),
			("goldText", Build.Text("Gold", profile)), ("closeButton", Build.Button("CloseButton", profile)));
		Build.Go("QualitySystem", null, typeof(AutoQualitySettingSystem));
		Build.Go("MMusic", null, typeof(MMusic));
	}

	/// <summary>The consent panel: the toggle enables OK, "I accept" ticks the toggle, OK loads the menu.</summary>
	static GameObject ConsentPanel(Transform parent, GameObject loading)
	{
		var panel = MenuPanel("ConsentPanel", parent);
		Build.Text("Message", panel.transform).gameObject.Add<XLocalizeMod>(("Key", "ConsentMessage"));
		var toggle = Build.Ui("Toggle", panel.transform).AddComponent<Toggle>();
		// Setting isOn through the setter fires the toggle's onValueChanged when the value
		// changes. So the accept button ends in OnChangeCheck, as a tap on the toggle would.
		var accept = MenuBtn("IAcceptButton", panel, () => toggle.isOn = true);
		var gdpr = panel.Add<ControllerGpdrPanel>(("OkButton", Build.Button("OkButton", panel.transform)), ("IAcceptButton", accept),
			("LoadingPanel", loading), ("PrivacyPolicyPanel", panel), ("currenToggle", toggle));
		// Wired after the controller exists, because the toggle was created before it.
		toggle.onValueChanged.AddListener(gdpr.OnChangeCheck);
		return panel;
	}

	static GameObject MenuPanel(string name, Transform parent)
	{
		var p = Build.Image(name, parent).gameObject;
		// Every panel built this way starts hidden, and its caller or controller shows it.
		p.SetActive(false);
		return p;
	}

	static Button MenuBtn(string name, GameObject parent, UnityAction click)
	{
		var b = Build.Button(name, parent.transform);
		// A null click adds no listener, so callers can wire a component's handler themselves.
		if (click != null) b.onClick.AddListener(click);
		return b;
	}
}
