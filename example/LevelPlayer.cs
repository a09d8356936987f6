// Level1, the player's part: ground, camera rig, player, HUD (controls, indicators, character panel, shop, hints, end panel) and the services they look up.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;

public static partial class Scenes
{
	static void LevelPlayer()
	{
		// A 1000 x 1000 slab one unit thick, centred half a unit down, so its top is exactly y =
		// 0, the height every object here is placed at.
		Build.Go("Terrain").Add<BoxCollider>(("center", new Vector3(0, -0.5f, 0)), ("size", new Vector3(1000, 1, 1000)));

		// The player: body, controls, stats and the bones the aim and the weapons use; the fist is the first weapon of WeaponAsset.
		var player = Build.Go("Player");
		// The tag is set before any component is added.
		player.tag = "Player";
		player.transform.position = new Vector3(0, 0, -5);   // off the origin, which some AI takes for "no target"
		// The body is kept in a variable for the camera's follow target. Its freezes keep the
		// player upright on the ground plane.
		var body = player.Add<Rigidbody>(("mass", 70f), ("constraints", RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation));
		// A 1.8-unit capsule centred at 0.9, so it spans y 0 to 1.8 from the player's feet.
		player.Add<CapsuleCollider>(("center", new Vector3(0, 0.9f, 0)), ("radius", 0.3f), ("height", 1.8f));
		var tpc = player.AddComponent<ThirdPersonCharacter>();
		// Added in array order, after the third person character.
		foreach (var t in new[] { typeof(ThirdPersonUserControl), typeof(CharParameters), typeof(CharLife), typeof(Inventory), typeof(CarDetecting) }) player.AddComponent(t);
		player.AddComponent<AlternativeUIController>().enabled = false;
		// Both are added disabled, so neither runs until something enables it.
		player.AddComponent<SpineRotate>().enabled = false;
		var spine = Build.Go("Spine", player.transform);
		spine.transform.localPosition = new Vector3(0, 1.2f, 0);
		Build.Go("LeftShoulder", spine.transform);
		// The hand hangs under RightShoulder, which hangs under Spine (1.2 units up). LeftShoulder
		// is left empty at the spine's origin.
		var hand = Build.Go("RightHand", Build.Go("RightShoulder", spine.transform).transform).transform;
		hand.localPosition = new Vector3(0.1f, 0.1f, 0.4f);
		// The weapon copy is created as a child of the hand.
		Object.Instantiate(WeaponAsset.Instance.GetWeapon(Weapon.WeaponID.noWeapon), hand);
		var bar = Build.Canvas("Healthbar", player.transform).gameObject;
		// The bar floats 2.1 units up, just above the 1.8-unit capsule.
		bar.transform.localPosition = new Vector3(0, 2.1f, 0);
		bar.Add<Healthbar>(("healthbar", Build.Image("Fill", bar.transform)), ("inWorld", true));

		var cam = Build.Go("MainCamera", null, typeof(Camera));
		cam.tag = "MainCamera";
		// Starts 0.5 right, 0.5 up and 1.5 behind the player at (0, 0, -5).
		cam.transform.position = new Vector3(0.5f, 0.5f, -6.5f);
		// The car camera is added but off, and the character camera follows the player's body.
		cam.AddComponent<RCC_Camera>().enabled = false;
		cam.Add<CameraFollowChar>(("target", body));

		Build.Go("NPCEventMaster", null, typeof(NPCEventMaster));
		Build.Go("SoundPlayer", null, typeof(SoundPlayer));
		// LevelExtras later finds this object by the name MMusic to add the music crossfade.
		Build.Go("MMusic", null, typeof(MMusic));

		// The HUD: walking and driving controls (each with a joystick of its own), the attack button, the car button, indicators, the end panel.
		var hud = Build.Canvas("HUD").gameObject;
		// LevelExtras finds this panel by the name UserPanel to put the minimap on it.
		var user = Build.Ui("UserPanel", hud.transform).transform;
		hud.Add<UIManager>(("mainPanel", user), ("bannerPanel", Build.Ui("Banner", hud.transform).transform));
		var end = Build.Image("EndPanel", hud.transform).gameObject;
		var stars = Build.Ui("Stars", end.transform);
		stars.Add<Stars>(("stars", new[] { Build.Image("Star1", stars.transform), Build.Image("Star2", stars.transform), Build.Image("Star3", stars.transform) }),
			("fill", new Sprite { name = "StarFill" }), ("empty", new Sprite { name = "StarEmpty" }));
		hud.Add<GameMenu>(("userPanel", user.gameObject), ("endPanel", end), ("goldText", Build.Text("Gold", end.transform)),
			("xpText", Build.Text("Xp", end.transform)), ("replayButton", Build.Button("ReplayButton", end.transform)));

		void Joystick(string name, Transform parent)
		{
			var joy = Build.Ui(name, parent, typeof(Image), typeof(Animator));
			// Each joystick gets its own Animator, background and stick images.
			joy.Add<MobileJoystick>(("joyAnimator", joy.GetComponent<Animator>()), ("trBackGround", Build.Image("Background", joy.transform).transform), ("trStick", Build.Image("Stick", joy.transform).transform));
		}
		var walk = Build.Ui("WalkControls", user);
		Joystick("MobileJoystick", walk.transform);
		// The weapon button calls the character's SwitchWeapon directly.
		Build.Button("WeaponButton", walk.transform).onClick.AddListener(tpc.SwitchWeapon);
		var attack = Build.Image("AttackButton", walk.transform).gameObject;
		attack.SetActive(false);   // its virtual button is registered on enable, under the name set here
		attack.Add<ButtonHandler>(("Name", "Fire1"));
		attack.SetActive(true);
		var drive = Build.Ui("DriveControls", user, typeof(RCC_MobileButtons), typeof(RCC_DashboardInputs));
		drive.SetActive(false);    // hidden until the player is in a car; its joystick feeds the same axes then
		Joystick("DriveJoystick", drive.transform);
		var carBtn = Build.Button("CarEnterBtn", user);
		// The button's component is given both control sets, and its OnClick is wired as the
		// button's listener.
		carBtn.onClick.AddListener(carBtn.gameObject.Add<CarEnterBtn>(("carController", drive), ("charController", walk)).OnClick);

		Build.Image("LifeIndicator", user).gameObject.AddComponent<LifeIndicator>();
		Build.Image("StaminaIndicator", user).gameObject.AddComponent<StaminaIndicator>();
		Build.Text("PatronsText", user).gameObject.AddComponent<PatronsText>();
		hud.Add<OrientationAlignment>(("horizontalPanel", Build.Ui("HorizontalPanel", user)), ("verticalPanel", Build.Ui("VerticalPanel", user)));

		var hints = Build.Image("HintPanel", user);
		hints.enabled = false;
		foreach (var (type, id) in new[] { (typeof(HintHealth), "idHintHealth"), (typeof(HintStamina), "idHintStamina"), (typeof(HintWeapons), "idHintWeapons") })
		{
			// Each hint object is made with its own type as its component, so the cast to Hint
			// holds for all three.
			var hint = (Hint)Build.Ui(type.Name, hints.transform, type).GetComponent(type);
			hint.messageID = id;
			hint.GetComponent<Text>().enabled = false;
		}

		// The character panel (opened by the blinking character button): experience, points, stat editors, items. Open, it stops time.
		var panel = Build.Image("CharacterPanel", hud.transform).gameObject;
		var cp = panel.transform;
		var charBtn = Build.Button("CharacterButton", user);
		// The character button runs StopLevelUp on click and also carries ShowPanel for the panel.
		charBtn.onClick.AddListener(charBtn.gameObject.Add<BacklightCharacterPanel>(("charPanel", charBtn.GetComponent<Image>())).StopLevelUp);
		charBtn.gameObject.Add<ShowPanel>(("panel", panel));
		Build.Text("TextCurExp", cp).gameObject.AddComponent<TextCurExp>();
		Build.Image("ImageCurExp", cp).gameObject.AddComponent<ImageCurExp>();
		Build.Ui("TextCurExpPoints", cp, typeof(TextCurExpPoints));
		foreach (var (stat, type) in new[] { ("Speed", typeof(ParamsEditSpeed)), ("Strangth", typeof(ParamsEditStrangth)), ("Stamina", typeof(ParamsEditStamina)), ("Health", typeof(ParamsEditHealth)) })
			foreach (var count in new[] { 1, -1 })
				Build.Button("ParamsEdit" + stat + (count > 0 ? "Plus" : "Minus"), cp).gameObject.AddComponent(type).Set("count", count);
		var reset = Build.Button("ResetPoints", cp);
		reset.onClick.AddListener(reset.gameObject.AddComponent<ResetPoints>().OnClickBtnResetPoints);
		Build.Button("UseAid", cp).gameObject.AddComponent<UseAid>();
		Build.Button("UseEnergetic", cp).gameObject.AddComponent<UseEnergetic>();
		foreach (var item in new[] { "knife", "gun", "shotgun", "ak47", "rpg", "ammo_armor", "aid", "energetic", "grenades", "molotov" })
			Build.Text("CurKnifeCount_" + item, cp).gameObject.Add<CurKnifeCount>(("type", item));
		// Closing the panel also clears the pause.
		Build.Button("CloseCharacterPanel", cp).onClick.AddListener(() => { panel.SetActive(false); AppInfo.Instance.Pause = false; });

		// The gun shop: opened by the shop's trigger in the street or by MagazBtn; buying, ammo, balance and the rewarded video.
		var shop = Build.Image("ShopPanel", hud.transform).gameObject;
		foreach (var (item, price) in new[] { ("knife", 100), ("gun", 500), ("shotgun", 1000), ("ak47", 1500), ("rpg", 3000), ("ammo_armor", 500),
			("ammo_gun_10", 50), ("ammo_shotgun_10", 100), ("ammo_ak47_10", 100), ("ammo_rpg_rocket", 200), ("aid", 100), ("energetic", 100) })
			Build.Button("Buy_" + item, shop.transform).gameObject.Add<ShopBuyKnife>(("tovarName", item), ("price", price));
		var close = Build.Button("CloseMagazeBtn", shop.transform);
		close.onClick.AddListener(close.gameObject.Add<CloseMagazeBtn>(("magaz", shop.transform)).ClickBtn);
		// Listeners run in the order added: ClickBtn first, then the unpause.
		close.onClick.AddListener(() => AppInfo.Instance.Pause = false);
		var bay = Build.Button("BayPatrons", shop.transform);
		bay.onClick.AddListener(bay.gameObject.AddComponent<BayPatrons>().OnClick);
		Build.Text("Balance", shop.transform).gameObject.AddComponent<Balance>();
		Build.Button("ShowAdsByBtn", Build.Ui("AdsOffer", shop.transform).transform).gameObject.AddComponent<ShowAdsByBtn>();
		var magaz = Build.Button("MagazBtn", user);
		magaz.onClick.AddListener(magaz.gameObject.Add<MagazBtn>(("magaz", shop.transform)).OnClick);
		var gunShop = Build.Go("GunShop");
		gunShop.transform.position = new Vector3(10, 0, 10);
		gunShop.Add<BoxCollider>(("isTrigger", true), ("center", new Vector3(0, 1, 0)), ("size", new Vector3(3, 2, 3)));
		// The street trigger is a 3 x 2 x 3 box at (10, 0, 10). It opens the same shop panel as
		// MagazBtn.
		gunShop.Add<ShowPanelByTrigger>(("panel", shop.transform));

		// All three panels were built active, so their children and components exist before
		// hiding.
		foreach (var go in new[] { end, panel, shop }) go.SetActive(false);
	}
}
