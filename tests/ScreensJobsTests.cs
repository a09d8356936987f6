// Tests of jobs J27–J36: hints, minimap and arrows, dialogs and comics, quest items, music, props, ragdoll play, push notifications, tools, counters and reset.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Base of the scene-building tests: each builds a small scene in code, loads it and drives it with
/// EngineHost frames or simulated seconds.
/// </summary>
public abstract class ScreensTest : GameTest
{
	/// <summary>Builds a small scene and loads it as a scene file would be (lifecycle after the build).</summary>
	protected static void Fixture(Action build)
	{
		// The objects are made while T loads, so the variables a test assigns inside build stay
		// null until this call returns.
		EngineHost.RegisterScene("T", build);
		EngineHost.LoadScene("T");
	}

	/// <summary>An inactive holder for templates, as prefabs referenced from a scene: their copies come out active.</summary>
	protected static Transform Prefabs()
	{
		// The holder is inactive, so templates under it never run. Their own activeSelf stays
		// true, so copies instantiated outside the holder come out active.
		var go = Build.Ui("Prefabs", null);
		go.SetActive(false);
		return go.transform;
	}

	/// <summary>Runs an inspector context-menu command, as the editor does.</summary>
	protected static void Menu(object target, string item) => target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
		.First(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == item).Invoke(target, null);

	/// <summary>
	/// The same press-and-release as in the menu tests: the key is down for one frame and up for
	/// the next.
	/// </summary>
	protected static void Press(KeyCode key)
	{
		EngineHost.SetKey(key, true);
		EngineHost.Step();
		EngineHost.SetKey(key, false);
		EngineHost.Step();
	}
}

public class QuestItemsTests : ScreensTest
{
	[Fact]
	public void J30_QuestItems_CountsAndSortedView()
	{
		InventoryQuestItems items = null;
		InventoryView view = null;
		Fixture(() =>
		{
			var hud = Build.Canvas("HUD").transform;
			var slot = Build.Image("ItemSlot", Prefabs());
			Build.Text("Count", slot.transform);
			items = Build.Ui("QuestItems", hud).Add<InventoryQuestItems>(("goEmpty", slot.gameObject));
			view = Build.Ui("ItemsView", hud).Add<InventoryView>(("sorting", true));
		});
		// The arguments are the id, no sprite and a count. ChangeCount then sets item 7's stored
		// count to 4, while its shown number stays 2.
		items.AddItem(7, null, 2);
		items.AddItem(3, null, 5);
		items.AddItem(9, null, 3);
		// The item objects are moved under the view so that InventoryView orders them. Passing
		// false keeps their local layout.
		foreach (var item in items.listItems) item.goItem.transform.SetParent(view.transform, false);
		items.ChangeCount(7, 4);
		Assert.Equal(new[] { 4, 5, 3 }, new[] { 7, 3, 9 }.Select(items.GetCountFromItem));

		// The view sorts by the shown numbers, which ChangeCount leaves as they were.
		EngineHost.RunSeconds(0.2f);
		// The view orders its children by shown number, from high to low: 5, 3, 2.
		Assert.Equal(new[] { "5", "3", "2" }, view.GetComponentsInChildren<Text>().Select(t => t.text));

		items.RemoveItem(3);
		items.RemoveItem(3);                       // unknown now: logged, nothing else
		items.ChangeCount(42, 1);
		EngineHost.Step();
		// An id that is no longer stored reads as count 0. Only items 7 and 9 remain, in the order
		// they were added.
		Assert.Equal(0, items.GetCountFromItem(3));
		Assert.Equal(2, view.transform.childCount);
		Assert.Equal(new[] { 7, 9 }, items.listItems.Select(i => i.id));
	}
}

public class PropsTests : ScreensTest
{
	[Fact]
	public void J32_Gidrant_BreaksIntoFountainThatLiftsBodies()
	{
		GameObject cam = null, gidrant = null, model = null, hose = null;
		Rigidbody box = null;
		Fixture(() =>
		{
			cam = Build.Go("MainCamera", null, typeof(Camera));
			cam.tag = "MainCamera";
			// The collider's centre at -0.5 and height of 1 put the ground's top at y 0.
			Build.Go("Ground").Add<BoxCollider>(("center", new Vector3(0, -0.5f, 0)), ("size", new Vector3(200, 1, 200)));
			// The fountain template sits under the inactive holder, so it only runs in the copy
			// made when the hydrant breaks.
			var fontan = Build.Go("Fontan", Prefabs(), typeof(FontanForce));
			gidrant = Build.Go("Gidrant", null, typeof(GidrantLife));
			gidrant.transform.position = new Vector3(5, 0, 0);
			model = Build.Go("Model", gidrant.transform, typeof(FixedJoint));
			model.transform.localPosition = new Vector3(0, 0.5f, 0);
			model.Add<Gidrant>(("fontan", fontan.transform));
			hose = Build.Go("Hose", gidrant.transform, typeof(ParticleSystem));
			hose.SetActive(false);
			// The box hangs at y 1.2 above the hydrant with gravity off, so any upward speed it
			// gets comes from the fountain.
			box = Build.Go("Box").Add<Rigidbody>(("useGravity", false), ("mass", 10f));
			box.gameObject.AddComponent<BoxCollider>();
			box.transform.position = new Vector3(5, 1.2f, 0);
		});
		// While the FixedJoint holds, no fountain appears.
		EngineHost.Step();
		Assert.Null(Named("Fontan(Clone)"));

		Object.Destroy(model.GetComponent<FixedJoint>());   // a car's hit breaks the joint
		// Three frames after the joint goes, the fountain stands at the hydrant's spot at ground
		// level. The hose is active, the box moves up faster than 50 units per second and the
		// Gidrant script has removed itself. Within five seconds the model is destroyed.
		EngineHost.Step(3);
		var fountain = Named("Fontan(Clone)");
		Assert.Equal(new Vector3(5, 0, 0), fountain.transform.position);   // set down on the ground
		Assert.True(hose.activeSelf);
		Assert.True(box.velocity.y > 50);
		Assert.Null(model.GetComponent<Gidrant>());
		EngineHost.RunSeconds(5);
		Assert.True(model == null);

		// With the camera 80 units away, the hydrant object is turned off within 1.1 seconds, and
		// it comes back within 1.1 seconds of the camera's return.
		cam.transform.position = new Vector3(80, 0, 0);
		EngineHost.RunSeconds(1.1f);
		Assert.False(gidrant.activeSelf);
		cam.transform.position = Vector3.zero;
		EngineHost.RunSeconds(1.1f);
		Assert.True(gidrant.activeSelf);
	}

	[Fact]
	public void J32_LightFlickerAndMaterialMove()
	{
		Light lamp = null;
		var arrow = new Material((Shader)null) { mainTextureOffset = new Vector2(0, 0.7f) };
		Fixture(() =>
		{
			lamp = Build.Go("Lamp").Add<Light>(("intensity", 2f));
			lamp.gameObject.AddComponent<LightFlicker>();
			Build.Go("Road").Add<MaterialMove>(("arrow", arrow));
		});
		// The intensity is sampled over 20 frames. Every value stays between 1.5 and 2, and at
		// least two values differ.
		var seen = Enumerable.Range(0, 20).Select(_ => { EngineHost.Step(); return lamp.intensity; }).ToArray();
		Assert.All(seen, i => Assert.InRange(i, 1.5f, 2f));
		Assert.True(seen.Distinct().Count() > 1);
		// 20 physics steps of 0.02 from 0: 0.4; past 1 it starts again from 0.
		Assert.Equal(0.4f, arrow.mainTextureOffset.y, 3);
		// After 40 more steps, 60 in all: 60 × 0.02 = 1.2, which wraps past 1 to 0.2, within 0 to
		// 0.2.
		EngineHost.Step(40);
		Assert.InRange(arrow.mainTextureOffset.y, 0f, 0.2f);
	}

	// A 100 x 100 image in a 400 x 300 panel: shown while wholly inside (edges touching count).
	[Theory]
	[InlineData(0, 0, true)]
	[InlineData(150, 100, true)]
	[InlineData(151, 0, false)]
	[InlineData(0, -120, false)]
	public void HideImageByParentRect_ShowsOnlyInside(float x, float y, bool shown)
	{
		// The panel's half-size is 200 × 150 and the icon's is 50, so the icon's centre may move
		// at most 150 in x and 100 in y. (150, 100) touches the corner and is shown, 151 and -120
		// are not.
		Image image = null;
		Fixture(() =>
		{
			var panel = Build.Image("Panel", Build.Canvas("HUD").transform);
			panel.rectTransform.sizeDelta = new Vector2(400, 300);
			image = Build.Image("Icon", panel.transform);
			image.gameObject.AddComponent<HideImageByParentRect>();
			image.transform.localPosition = new Vector3(x, y, 0);
		});
		EngineHost.Step();
		Assert.Equal(shown, image.enabled);
	}
}

public class RagdollPlayTests : ScreensTest
{
	// Only impacts above 4 units/s count, for 100 times the rounded speed: 6.4 gives 600.
	[Theory]
	[InlineData(6.4f, 600)]
	[InlineData(4.6f, 500)]
	[InlineData(4f, 0)]
	public void RagdollPart_ScoresFastImpactsOnly(float speed, int score)
	{
		// Speed is rounded before it is scored: 4.6 rounds to 5 and gives 500. Exactly 4 is not
		// above the limit and gives 0.
		StairDismount dismount = null;
		Fixture(() =>
		{
			// The stairs' top is at y 0. The sphere starts 0.3 above it with gravity off, so it
			// hits at the speed it was given.
			Build.Go("Stairs").Add<BoxCollider>(("center", new Vector3(0, -0.5f, 0)), ("size", new Vector3(20, 1, 20)));
			dismount = Build.Go("Dismount").Add<StairDismount>(("scoreTextTemplate", Build.Go("ScoreText", Prefabs(), typeof(TextMesh))));
			var part = Build.Go("Hips", Build.Go("Ragdoll").transform).Add<Rigidbody>(("useGravity", false), ("velocity", new Vector3(0, -speed, 0)));
			part.transform.position = new Vector3(0, 0.5f, 0);
			part.gameObject.Add<SphereCollider>(("radius", 0.2f));
			part.gameObject.Add<RagdollPartScript>(("mainScript", dismount));
		});
		EngineHost.RunSeconds(0.3f);
		Assert.Equal(score, dismount.score);
	}

	[Fact]
	public void J33_RagdollFall_ScoresImpactsWithFadingPopups()
	{
		StairDismount dismount = null;
		GameObject ragdoll = null;
		Fixture(() =>
		{
			Build.Go("Stairs").Add<BoxCollider>(("center", new Vector3(0, -0.5f, 0)), ("size", new Vector3(20, 1, 20)));
			var popup = Build.Go("ScoreText", Prefabs(), typeof(TextMesh), typeof(ScoreTextScript));
			dismount = Build.Go("Dismount").Add<StairDismount>(("scoreTextTemplate", popup), ("scoreText", Build.Text("Score", Build.Canvas("HUD").transform)));
			// The ragdoll's parts start under its Animator, which holds them kinematic until Space
			// is pressed.
			ragdoll = Build.Go("Ragdoll", null, typeof(Animator), typeof(RagdollScript));
			foreach (var (part, x, y) in new[] { ("Hips", 0f, 2.9f), ("Head", 0.4f, 2.9f), ("Hand", 5f, 0.5f) })
			{
				var go = Build.Go(part, ragdoll.transform, typeof(Rigidbody));
				go.transform.position = new Vector3(x, y, 0);
				go.Add<SphereCollider>(("radius", 0.2f));
				go.Add<RagdollPartScript>(("mainScript", dismount));
			}
		});
		EngineHost.RunSeconds(1);
		Assert.Equal(2.9f, Named("Hips").transform.position.y, 3);   // kinematic until Space
		Assert.Equal(0, dismount.score);

		// Space turns the Animator off and lets the parts fall.
		Press(KeyCode.Space);
		Assert.False(ragdoll.GetComponent<Animator>().enabled);
		// Hips and head drop 2.7 m: sqrt(2 × 9.81 × 2.7) ≈ 7.3, which rounds to 7, so each scores
		// 700.
		EngineHost.RunSeconds(0.8f);
		// Hips and head land at about 7 units/s (700 each); the hand falls 0.3 m, under 4 units/s, and scores nothing.
		var popups = Object.FindObjectsOfType<TextMesh>();
		Assert.Equal(2, popups.Length);
		Assert.All(popups, p => Assert.Equal("700", p.text));
		Assert.Equal(1400, dismount.score);
		Assert.Equal("1400", dismount.scoreText.text);
		// Each popup rises and fades: after 0.8 seconds its alpha is under 1 and it is above y 1.
		// A second later all popups are gone.
		Assert.True(popups[0].color.a < 1 && popups[0].transform.position.y > 1);
		EngineHost.RunSeconds(1);
		Assert.Empty(Object.FindObjectsOfType<TextMesh>());
	}

	[Fact]
	public void J33_FlyingHipsTurnFlatAndFeetHoldTheBody()
	{
		Animator animator = null;
		Transform hips = null, dz = null;
		GameObject ground = null;
		Fixture(() =>
		{
			ground = Build.Go("Ground");
			ground.Add<BoxCollider>(("center", new Vector3(0, -0.5f, 0)), ("size", new Vector3(50, 1, 50)));
			var flyer = Build.Go("Flyer", null, typeof(UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter));
			flyer.transform.position = new Vector3(0, 5, 20);
			flyer.Add<CapsuleCollider>(("center", new Vector3(0, 0.9f, 0)), ("height", 1.8f));
			// The flyer moves along +x at 5 with gravity off, so it stays airborne until the test
			// turns gravity on.
			flyer.Add<Rigidbody>(("useGravity", false), ("velocity", new Vector3(5, 0, 0)));
			animator = flyer.GetComponent<Animator>();
			hips = Build.Go("Hips", flyer.transform, typeof(TurnHipsInFlyMode)).transform;

			dz = Build.Go("Walker", null, typeof(Rigidbody), typeof(DZCharController)).transform;
			Build.Go("Model", dz, typeof(Animator));
			foreach (var (foot, x) in new[] { ("LeftFoot", -0.2f), ("RightFoot", 0.2f) })
				Build.Go(foot, dz, typeof(FootPlacementData)).transform.localPosition = new Vector3(x, 0, 0);
			dz.position = new Vector3(0, -0.05f, 0);   // sunk a little into the ground
		});
		animator.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().SetIsStandable(false);   // knocked down in the air, as when thrown from a car
		EngineHost.RunSeconds(1);
		// In flight the hips lie face down along the flight, rolled over.
		Assert.True(animator.GetBool("FlyMode"));
		Assert.True(hips.forward.y < -0.9f);
		Assert.True((hips.right - new Vector3(0, 0, -1)).magnitude < 0.05f);
		animator.GetComponent<Rigidbody>().useGravity = true;   // it falls and lands, still knocked down
		EngineHost.RunSeconds(1.2f);
		Assert.True(animator.GetBool("OnGround"));
		Assert.False(animator.GetBool("FlyMode"));
		// After landing, the hips are turned back to identity.
		Assert.Equal(Quaternion.identity, hips.rotation);

		// Both feet below the ground lift the body slowly until they stand on it; no ground under them, it falls.
		Assert.InRange(dz.position.y, -0.005f, 0.02f);
		// Gravity stays off on the walker's body while its feet stand on the ground.
		Assert.False(dz.GetComponent<Rigidbody>().useGravity);
		ground.SetActive(false);
		EngineHost.RunSeconds(0.5f);
		Assert.True(dz.position.y < -0.5f);
	}
}

public class PushNotificationTests : ScreensTest
{
	[Fact]
	public void J34_PushNotification_SchedulesOnAndroidOnly()
	{
		Fixture(() => { });
		// A zero delay still sends nothing off Android.
		Assert.False(new PushNotification(new[] { "Come back" }, 0).getSend());   // not Android: nothing is scheduled

		EngineHost.SetPlatform(RuntimePlatform.Android);
		// With a 30-second delay, nothing is sent at 29 seconds and the current message is empty.
		// By 31 seconds one of the given messages has been sent.
		var push = new PushNotification(new[] { "Come back", "A gift waits" }, 30);
		EngineHost.RunSeconds(29);
		Assert.False(push.getSend());
		Assert.Equal(string.Empty, push.currentMessage());
		EngineHost.RunSeconds(2);
		Assert.True(push.getSend());
		Assert.Contains(push.currentMessage(), new[] { "Come back", "A gift waits" });

		EngineHost.LoadScene("Menu");   // the game starts: AppInfo is made and schedules a localized reminder for a day later
		EngineHost.Step(2);
		var java = PushNotificationsJava.instance();
		Assert.Contains((string)java.Get("message"), new[] { "The city is waiting for you! Come back and play.", "New jobs are waiting for you in the city." });
		// The reminder's send time is about 86400 seconds after now, one day, to zero decimal
		// places.
		Assert.Equal(86400, (float)java.Get("sendTime") - Time.realtimeSinceStartup, 0);
	}
}

public class ToolsTests : ScreensTest
{
	[Fact]
	public void J35_SortChildrensUnion_GroupsNumberedCopies()
	{
		Transform city = null;
		Fixture(() =>
		{
			city = Build.Go("City").transform;
			foreach (var n in new[] { "Tree", "Tree (1)", "Tree (2)", "House", "Big Lamp (3)", "Big Lamp" }) Build.Go(n, city);
			Build.Go("Tree (4)", city.Find("House"));
		});
		// Copies numbered " (n)" are gathered under one child, and the top-level order is Tree,
		// House, BigLamp, Big Lamp.
		city.SortChildrens(SortingType.Union);
		// A stripped suffix also drops the spaces, so "Big Lamp (3)" does not join "Big Lamp".
		Assert.Equal(new[] { "Tree", "House", "BigLamp", "Big Lamp" }, Enumerable.Range(0, city.childCount).Select(i => city.GetChild(i).name));
		Assert.Equal(4, city.GetChild(0).childCount);
		Assert.All(Enumerable.Range(0, 4), i => Assert.Equal("Tree", city.GetChild(0).GetChild(i).name));
		// The Tree (4) under House is one level down and is not made into a group.
		Assert.Equal(0, city.GetChild(1).GetChild(0).childCount);
	}

	[Fact]
	public void J35_TextRepainter_RecoloursTextsOnListedPanels()
	{
		TextRepainter repainter = null;
		Text onLight = null, overflowing = null, onDark = null, always = null, loose = null;
		Fixture(() =>
		{
			var ui = Build.Canvas("UI").transform;
			Image Panel(string name, string sprite)
			{
				var p = Build.Image(name, ui);
				p.rectTransform.sizeDelta = new Vector2(400, 300);
				p.sprite = new Sprite { name = sprite };
				return p;
			}
			// Only panels whose sprite name is listed get their texts recoloured.
			var light = Panel("LightPanel", "panel_light");
			onLight = Build.Text("OnLight", light.transform);
			overflowing = Build.Text("Overflowing", light.transform);
			// Moved 180 right of centre on a panel 400 wide, this text is expected to stay white,
			// so a text running over its panel's edge is left alone.
			overflowing.transform.localPosition = new Vector3(180, 0, 0);
			onDark = Build.Text("OnDark", Panel("DarkPanel", "panel_dark").transform);
			var popup = Panel("Popup", "panel_dark");
			always = Build.Text("Always", popup.transform);
			loose = Build.Text("Loose", Build.Canvas("WorldCanvas", Build.Go("Holder").transform).transform);   // a canvas under a plain object
			// Popup has a dark sprite, but it is in the always-repaint list, so its text turns
			// blue anyway. The text on a canvas under a plain object is not touched.
			repainter = Build.Go("Repainter").Add<TextRepainter>(("_textColor", Color.blue),
				("_spritePanelNames", new System.Collections.Generic.List<string> { "panel_light" }),
				("_alwaysRepaintPrefabList", new System.Collections.Generic.List<GameObject> { popup.gameObject }));
		});
		Menu(repainter, "Repaint");
		Assert.Equal(Color.blue, onLight.color);
		Assert.Equal(Color.white, overflowing.color);
		Assert.Equal(Color.white, onDark.color);
		Assert.Equal(Color.blue, always.color);
		Assert.Equal(Color.white, loose.color);

		EngineHost.LoadScene("Level1");   // its prefabs are kept out of the scene, so Repaint walks only what the scene holds
		// Level1's Repaint has nothing asserted about it. The test only needs it to finish without
		// throwing.
		Menu(Build.Go("Repainter").AddComponent<TextRepainter>(), "Repaint");
	}

	[Fact]
	public void J35_CarWayPointClone_AndColorCorrectionRamp()
	{
		CarWayPoint a = null, b = null;
		Camera cam = null;
		var ramp = new Texture();
		Fixture(() =>
		{
			var road = Build.Go("Road").transform;
			a = Build.Go("A", road, typeof(CarWayPoint)).GetComponent<CarWayPoint>();
			b = Build.Go("B", road, typeof(CarWayPoint)).GetComponent<CarWayPoint>();
			a.transform.position = new Vector3(3, 0, 7);
			a.list_otm.Add(b);
			cam = Build.Go("MainCamera", null, typeof(Camera)).GetComponent<Camera>();
			cam.gameObject.Add<ColorCorrectionEffect>(("textureRamp", ramp));
		});
		// The Clone command makes a new "Waypoint" at a's position under a's parent and appends it
		// after b in a's list, with an empty list of its own.
		Menu(a, "Clone");
		var wp = a.list_otm[1];
		Assert.Equal(new object[] { b, wp }, a.list_otm);
		Assert.Equal(("Waypoint", new Vector3(3, 0, 7), a.transform.parent), (wp.name, wp.transform.position, wp.transform.parent));
		Assert.Empty(wp.list_otm);
		Assert.Same(wp, wp.GetNext());   // the last waypoint leads back to itself

		// Rendering runs the image effect, which puts the ramp texture on its material under
		// _RampTex.
		cam.Render();
		var material = (Material)cam.GetComponent<ColorCorrectionEffect>().Get("material");
		Assert.Same(ramp, material.GetTexture("_RampTex"));
	}
}

public class CountersTests : ScreensTest
{
	[Fact]
	public void J36_Counters_AdsAndDeathsAddUpInPlayerPrefs()
	{
		EngineHost.LoadScene("Level1");
		EngineHost.Step(2);
		for (int i = 0; i < 3; i++) EngineHost.Click(Named("MagazBtn"));   // open, close, open: two interstitials
		Assert.Equal(2, PlayerPrefs.GetInt("count_ads_interstitial_for_game"));

		// A rewarded-video offer (the cinema message): yes counts a reward video and restores health.
		var life = Named("Player").GetComponent<CharLife>();
		// The player is damaged first, so "restores health" can be seen when it returns to
		// MaxHealth.
		life.TakeDamage(60);
		var offer = Build.Ui("CinimaMessage", Named("HUD").transform).Add<UICinimaMessage>(("restoreHealth", true), ("questionText", Build.Text("Question", Named("HUD").transform)));
		var yes = Build.Button("Yes", offer.transform);
		yes.onClick.AddListener(offer.OnClickYes);
		// Setup shows the localized question for the key and stops time. Yes then counts one
		// reward video, puts time back to 1, fills health and destroys the offer.
		offer.Setup("HotDogOffer");
		Assert.Equal((XLocalization.Get("HotDogOffer"), 0f), (offer.questionText.text, Time.timeScale));
		EngineHost.Click(yes.gameObject);
		EngineHost.Step();
		Assert.Equal((1, 1f, life.MaxHealth), (PlayerPrefs.GetInt("count_ads_rewardvideo_for_game"), Time.timeScale, life.CurrentHealth));
		Assert.True(offer == null);

		// Two deaths with a replay between them count 2 in count_dead_for_game.
		life.TakeDamage(1000);
		EngineHost.Step();
		EngineHost.Click(Named("ReplayButton"));
		life.TakeDamage(1000);
		EngineHost.Step();
		Assert.Equal(2, PlayerPrefs.GetInt("count_dead_for_game"));
	}

	[Fact]
	public void J36_RKeyReloadsTheScene()
	{
		EngineHost.RegisterScene("Garage", () =>
		{
			Build.Go("Reset", null, typeof(RCCResetScene));
			Build.Go("Car");
		});
		EngineHost.LoadScene("Garage");
		Object.Destroy(Named("Car"));
		// Holding R for two frames does nothing. Releasing it reloads Garage, whose build makes
		// Car again.
		EngineHost.SetKey(KeyCode.R, true);
		EngineHost.Step(2);
		Assert.Null(Named("Car"));            // on release, not on press
		EngineHost.SetKey(KeyCode.R, false);
		EngineHost.Step();
		Assert.NotNull(Named("Car"));
		Assert.Equal("Garage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}
}

public class HintsTests : ScreensTest
{
	// MaxHealth 200 gives 2 per percent: the hint comes at health 60 or less; stamina max 50: at 15 or less (it regains 0.002 a step).
	[Theory]
	[InlineData("HintHealth", 61f, false)]
	[InlineData("HintHealth", 60f, true)]
	[InlineData("HintStamina", 15.1f, false)]
	[InlineData("HintStamina", 14.99f, true)]
	public void LowHealthOrStamina_BringsItsHintAtThirtyPercent(string hint, float value, bool shown)
	{
		EngineHost.LoadScene("Level1");
		EngineHost.Step(2);
		var player = Named("Player");
		var life = player.GetComponent<CharLife>();
		var tpc = player.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
		if (hint == "HintHealth")
		{
			// RestoreHealth fills health to the new maximum of 200, and the damage leaves exactly
			// value. 30% of 200 is 60, so 60 shows the hint and 61 does not.
			life.MaxHealth = 200;
			life.RestoreHealth();
			life.TakeDamage(200 - value);
		}
		else
		{
			// 30% of 50 is 15. After one step of regaining 0.002, 15.1 stays above 15, while 14.99
			// becomes 14.992 and shows the hint.
			tpc.staminaMaxParam = 50;
			tpc.staminaParam = value;
		}
		EngineHost.Step();
		Assert.Equal(shown, Named(hint).GetComponent<Text>().enabled);
	}

	[Fact]
	public void J27_Hints_ShowOneAtATimeForTheirDelay()
	{
		EngineHost.LoadScene("Level1");
		Object.Destroy(Find<GTAQuestSystem>().gameObject);   // no quest offer stops the clock here
		var player = Named("Player");
		// A hooligan after the player, run down by a car in the first frame (before the hints have looked for the player).
		var early = Object.Instantiate(Resources.Load<GameObject>("Npc/Hooligan"), new Vector3(3, 0, 3), Quaternion.identity);
		early.GetComponent<AIChar>().target_for_attake = player.transform;
		var car = Build.Go("Car", null, typeof(BoxCollider));
		car.transform.position = early.transform.position + new Vector3(-1.5f, 1, 0);   // it reaches him in the first physics step
		car.Add<Rigidbody>(("mass", 1500f), ("useGravity", false)).velocity = Vector3.right * 100;
		// Two steps are enough for the car to hit him and for his health to reach 0.
		EngineHost.Step(2);
		Assert.Equal(0, early.GetComponent<CharLife>().CurrentHealth);
		var life = player.GetComponent<CharLife>();
		var tpc = player.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
		Text Hint(string name) => Named(name).GetComponent<Text>();
		var panel = Named("HintPanel").GetComponent<Image>();

		// Health drops to 25% and stamina to 20%, both under 30%. Only the health hint shows
		// first, and the stamina hint waits for its turn.
		life.TakeDamage(life.MaxHealth * 0.75f);
		tpc.staminaParam = tpc.staminaMaxParam * 0.2f;
		EngineHost.Step(2);
		Assert.True(Hint("HintHealth").enabled && panel.enabled);
		Assert.StartsWith("Your health is low", Hint("HintHealth").text);
		Assert.False(Hint("HintStamina").enabled);
		// The panel blinks with the health bar.
		var alphas = Enumerable.Range(0, 50).Select(_ => { EngineHost.Step(); return panel.color.a; }).ToArray();
		Assert.InRange(alphas.Min(), 0.1f, 0.3f);

		// Nine seconds later, the health hint's time is over and the stamina hint takes its place.
		EngineHost.RunSeconds(9);
		Assert.False(Hint("HintHealth").enabled);
		Assert.True(Hint("HintStamina").enabled);

		// Deaths: one NPC that was not after the player, then one that was; only the second brings the weapons hint.
		foreach (var target in new[] { null, player.transform })
		{
			var npc = Object.Instantiate(Resources.Load<GameObject>("Npc/Hooligan"), new Vector3(3, 0, 3), Quaternion.identity);
			// The NPC gets one frame to start before its target is set, and is then killed at
			// once.
			EngineHost.Step();
			npc.GetComponent<AIChar>().target_for_attake = target;
			npc.GetComponent<CharLife>().TakeDamage(1000);
		}
		// After 10 seconds the stamina hint is gone and the weapons hint is up. 10.5 seconds later
		// the panel is off and HintWeapons has destroyed itself.
		EngineHost.RunSeconds(10);
		Assert.False(Hint("HintStamina").enabled);
		Assert.True(Hint("HintWeapons").enabled);
		EngineHost.RunSeconds(10.5f);
		Assert.False(panel.enabled);
		Assert.Null(Find<HintWeapons>());   // shown once, then gone
	}
}

public class MiniMapTests : ScreensTest
{
	// With miniMapSize 500 a camera at x 125 gives pivot x 0.75; in a 200-wide frame a 20-wide mark stays within 90 of the centre
	// (150 becomes 90), turned with the camera's yaw.
	[Theory]
	[InlineData(275, 0, 0, 90, 0)]
	[InlineData(125, 50, 0, 0, 50)]
	[InlineData(175, 0, 90, 0, 50)]
	public void MiniMapMark_SitsAroundTheCameraWithinTheRim(float x, float z, float yaw, float mapX, float mapY)
	{
		RectTransform map = null, mark = null;
		Fixture(() =>
		{
			var cam = Build.Go("MainCamera", null, typeof(Camera));
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(125, 0, 0);
			cam.transform.rotation = Quaternion.Euler(0, yaw, 0);
			var frame = Build.Image("MiniMap", Build.Canvas("HUD").transform).rectTransform;
			frame.sizeDelta = new Vector2(200, 200);
			map = (RectTransform)Build.Ui("Map", frame, typeof(RawImage), typeof(MiniMapSpriteController)).transform;
			map.sizeDelta = new Vector2(500, 500);
			mark = Build.Image("Mark", frame).rectTransform;
			mark.sizeDelta = new Vector2(20, 20);
			mark.gameObject.Add<MiniMapMark>(("target", Build.Go("Target").transform)).target.position = new Vector3(x, 0, z);
		});
		// Tracing the yaw-90 row: the target sits 50 along +x from the camera, and turning by -90
		// gives (0, 50). The pivot is 0.5 + 125/500 = 0.75 in x and 0.5 in z.
		EngineHost.Step(2);
		Assert.Equal(new Vector2(0.75f, 0.5f), map.pivot);
		Assert.True((mark.anchoredPosition - new Vector2(mapX, mapY)).magnitude < 0.01f);
	}

	[Fact]
	public void J28_QuestTargets_GetArrowsAndMinimapMarks()
	{
		PlayerPrefs.SetInt("CurQuest", 4);   // "Stop the car" is offered next
		EngineHost.LoadScene("Level1");
		// At 5.2 seconds the quest offer is up, and accepting it starts the job with its marked
		// car.
		EngineHost.RunSeconds(5.2f);
		EngineHost.Click(Find<GTADialogWindow>().acceptButton.gameObject);
		EngineHost.Step(3);
		var car = Object.FindObjectsOfType<IndicateObjOnMap>().Select(i => i.transform).Single(t => t.GetComponent<RCC_CarControllerV3>());
		var cam = Camera.main.transform;
		// The red arrow floats about 3 units above the car.
		Assert.True((Named("Arrow_npc_red(Clone)").transform.position - (car.position + Vector3.up * 3)).magnitude < 0.5f);

		// The mark sits where the car is from the camera, turned with the camera and kept inside the map's rim.
		var mark = car.GetComponent<IndicateObjOnMap>().Mark;
		var image = mark.GetComponent<Image>();
		Vector3 offset = car.position - cam.position;
		// The expected mark is built the same way as the mark itself: the offset is cut to length
		// 90, then turned by the camera's negative yaw.
		offset = Quaternion.Euler(0, -cam.eulerAngles.y, 0) * (offset.magnitude > 90 ? offset.normalized * 90 : offset);
		Assert.True(image.enabled);
		Assert.True((((RectTransform)mark.transform).anchoredPosition - new Vector2(offset.x, offset.z)).magnitude < 1);
		var map = Find<MiniMapSpriteController>().ImageRect;
		// The map image's pivot moves with the camera by 1/500 per world unit from the centre.
		Assert.True((map.pivot - new Vector2(0.5f + cam.position.x / 500, 0.5f + cam.position.z / 500)).magnitude < 0.01f);

		mark.migaet = true;   // as a hint showing it does
		var alphas = Enumerable.Range(0, 40).Select(_ => { EngineHost.Step(); return image.color.a; }).Distinct().OrderBy(a => a);
		// While blinking, the alpha takes only two values, 0.5 and 1.
		Assert.Equal(new[] { 0.5f, 1f }, alphas);
		car.GetComponent<IndicateObjOnMap>().enabled = false;
		EngineHost.Step();
		Assert.False(image.enabled);

		var boss = Object.Instantiate(Resources.Load<GameObject>("Npc/Boss"), new Vector3(6, 0, 6), Quaternion.identity);
		EngineHost.Step(2);
		var arrows = Object.FindObjectsOfType<ArrowAnimation>();
		Assert.Equal(2, arrows.Length);
		// A Boss brings a second arrow aimed at its Hips at height 1.8. Destroying the Boss leaves
		// one arrow.
		Assert.Contains(arrows, a => a.targetGoal == boss.transform.Find("Hips") && a.height == 1.8f);
		Object.Destroy(boss);
		EngineHost.Step(2);
		Assert.Single(Object.FindObjectsOfType<ArrowAnimation>());
	}
}

public class DialogsTests : ScreensTest
{
	[Fact]
	public void J29_Dialogs_QuestOfferConfirmationAndNotice()
	{
		PlayerPrefs.SetInt("CurQuest", 4);
		EngineHost.LoadScene("Level1");
		EngineHost.RunSeconds(5.2f);
		var offer = Find<GTADialogWindow>();
		// Quest 4's offer shows its title, 200 gold and 100 experience. It stops time and its
		// canvas is the top window.
		Assert.Equal(("Stop the car", "200", "100"), (offer.titleText.text, offer.goldText.text, offer.expText.text));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(UIManager.isTopWindow(offer.GetComponent<Canvas>()));
		// Discarding the offer destroys it, restarts time and starts no StopTheCarJob.
		EngineHost.Click(offer.discardButton.gameObject);
		EngineHost.Step(2);
		Assert.True(offer == null);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Find<StopTheCarJob>());

		// The reset asks first; with no money the answer is a notice at the top, gone after 5 s even while time stands still.
		EngineHost.Click(Named("CharacterButton"));
		EngineHost.Click(Named("ResetPoints"));
		var ask = Find<DialogWindow>();
		Assert.Equal(XLocalization.Get("idResetPoints"), ask.messageText.text);
		Assert.True(UIManager.isTopWindow(ask.GetComponent<Canvas>()));
		EngineHost.Click(ask.acceptButton.gameObject);
		EngineHost.Step();
		Assert.True(ask == null);
		var notice = Find<UINotification>();
		Assert.Equal(XLocalization.Get("idNoMoney"), notice.messageText.text);
		// The notice is anchored at the top centre and sized 600 × 100.
		Assert.Equal((new Vector2(0.5f, 1), new Vector2(600, 100)), (notice.window.anchorMin, notice.window.sizeDelta));
		Assert.Equal(0f, Time.timeScale);
		// 4.9 seconds and then 0.2 more put the 5-second lifetime between the two checks.
		EngineHost.RunSeconds(4.9f);
		Assert.NotNull(Find<UINotification>());
		EngineHost.RunSeconds(0.2f);
		Assert.Null(Find<UINotification>());
	}

	[Fact]
	public void J29_Comix_ShownOnceWhileTimeAndMusicStop()
	{
		AudioSource music = null;
		Text text = null;
		// Builds the same scene each time. The two sprite slots are left empty, and the texts are
		// the keys comix_1 and comix_2.
		void Scene() => Fixture(() =>
		{
			music = Build.Go("MMusic").Add<AudioSource>(("clip", new AudioClip()));
			var comix = Build.Image("Comix", Build.Canvas("HUD").transform).gameObject;
			text = Build.Text("Text", comix.transform);
			comix.Add<ComixScript>(("back", Build.Ui("Back", comix.transform)), ("comixImage", comix.GetComponent<Image>()), ("comixText", text),
				("comixSprites", new Sprite[2]), ("comixTexts", new[] { "comix_1", "comix_2" }));
			comix.SetActive(false);
			Build.Go("ComixShower").Add<ComixShower>(("comix", comix));
		});
		// The button is released without a frame after it, so the next Step, or the next Click's
		// own step, sees the release.
		void Click() { EngineHost.SetMouseButton(0, true); EngineHost.Step(); EngineHost.SetMouseButton(0, false); }
		Scene();
		music.Play();
		EngineHost.Step(2);
		// The comic stops time and music and shows its first text.
		Assert.Equal((0f, false, "comix_1"), (Time.timeScale, music.isPlaying, text.text));
		Click();
		Assert.Equal("comix_2", text.text);
		// A click on the last page closes the comic. One more frame restarts time and music,
		// stores ComisShown as 1 and destroys the comic.
		Click();
		EngineHost.Step();
		Assert.Equal((1f, true, 1), (Time.timeScale, music.isPlaying, PlayerPrefs.GetInt("ComisShown")));
		Assert.Null(Find<ComixScript>());

		Scene();   // the next start: already seen
		EngineHost.Step(3);
		Assert.Equal((1f, true), (Time.timeScale, music.isPlaying));
		Assert.Null(Find<ComixScript>());
	}
}

public class MusicTests : ScreensTest
{
	[Fact]
	public void J31_MusicCrossfadesAndSoundsPlayAtTheSoundVolume()
	{
		EngineHost.LoadScene("Level1");
		Object.Destroy(Find<GTAQuestSystem>().gameObject);   // no quest offer stops the clock here
		var mixer = Find<MusicGenerator>().action.audioMixer;
		(float action, float calm) Volumes()
		{
			mixer.GetFloat("ActionVolume", out float a);
			mixer.GetFloat("NoActionVolume", out float n);
			return (a, n);
		}
		// 8 dB a second: the calm track comes up from silence in 10 s; Space brings the action track up first, then the calm one down.
		EngineHost.RunSeconds(5);
		// Tracing at 8 dB a second: after 5 seconds the calm track is at -40, up from -80, and the
		// action track is still at -80.
		Assert.Equal((-80f, -40f), Volumes(), (x, y) => Math.Abs(x.Item1 - y.Item1) < 0.5f && Math.Abs(x.Item2 - y.Item2) < 0.5f);
		EngineHost.RunSeconds(5.1f);
		Press(KeyCode.Space);
		EngineHost.RunSeconds(5);
		// Five seconds after Space, the action track has risen from -80 to -40 while the calm
		// track stays at 0. Ten seconds later the action track reaches 0 at the fifth second, and
		// the calm track then falls 40 dB in the remaining five.
		Assert.Equal((-40f, 0f), Volumes(), (x, y) => Math.Abs(x.Item1 - y.Item1) < 0.5f && Math.Abs(x.Item2 - y.Item2) < 0.5f);
		EngineHost.RunSeconds(10);
		Assert.Equal((0f, -40f), Volumes(), (x, y) => Math.Abs(x.Item1 - y.Item1) < 0.5f && Math.Abs(x.Item2 - y.Item2) < 0.5f);

		// The casino's error sound (not enough money to play) at the sound volume.
		var casino = Find<CasinoController>();
		// A clip is given as the error sound so it can be found in EngineHost.Heard.
		casino.errorSound = new AudioClip();
		MSound.volume = 0.4f;
		// MSound.volume is static and carries into later tests, so finally puts it back to 1 even
		// when the assertion fails.
		try
		{
			casino.Show();
			EngineHost.Click(Named("PlayButton"));
			// With too little money, Play gives the error sound, and the last sound heard must be
			// it at volume 0.4.
			Assert.Equal((casino.errorSound, 0.4f), EngineHost.Heard[EngineHost.Heard.Count - 1]);
		}
		finally { MSound.volume = 1f; }
	}
}
