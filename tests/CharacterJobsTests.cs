// Jobs J09–J17 in Level1: walking, experience and points, health and death, items, melee, guns, molotov and the gun shop.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

/// <summary>
/// Base class for the Level1 tests. Its helpers load the scene with saved values, press HUD buttons
/// by object name, place NPC targets ahead of the player and step the engine one or more frames
/// after each action.
/// </summary>
public abstract class LevelTest : GameTest
{
	/// <summary>
	/// The player is looked up by tag on every access, so after a new LoadScene these properties
	/// refer to the new scene's player and its components.
	/// </summary>
	protected static GameObject Player => GameObject.FindWithTag("Player");
	protected static ThirdPersonCharacter Tpc => Player.GetComponent<ThirdPersonCharacter>();
	protected static CharLife Life => Player.GetComponent<CharLife>();
	protected static CharParameters Params => CharParameters.inst;
	protected static string TextOf(string name) => Named(name).GetComponent<Text>().text;
	protected static float Fill(string name) => Named(name).GetComponent<Image>().fillAmount;
	/// <summary>
	/// Each click is followed by one frame, so times = 2 gives two separate clicks with a frame
	/// between them.
	/// </summary>
	protected static void Click(string name, int times = 1) { for (int i = 0; i < times; i++) { EngineHost.Click(Named(name)); EngineHost.Step(); } }

	/// <summary>Level1 with the character's saved values (keys without the character's name), the player moved to a quiet
	/// corner of the city (no pedestrians or traffic near), a few frames in.</summary>
	protected static void Load(params (string key, int value)[] saved)
	{
		// Every key except "Money" gets the character's suffix, so ("expirencePoints", 3) stores
		// expirencePointsWhiteMan = 3. The values are written before LoadScene so that the scene
		// can read them while it loads.
		foreach (var (key, value) in saved) PlayerPrefs.SetInt(key == "Money" ? key : key + "WhiteMan", value);
		EngineHost.LoadScene("Level1");
		Player.transform.position = new Vector3(300, 0, 300);
		EngineHost.Step(2);
	}

	/// <summary>Presses (or releases) the HUD's attack button, then one frame.</summary>
	protected static void Fire(bool down)
	{
		if (down) EngineHost.PointerDown(Named("AttackButton"), Vector2.zero); else EngineHost.PointerUp(Named("AttackButton"), Vector2.zero);
		EngineHost.Step();
	}

	/// <summary>
	/// The offset is along world axes, not along the player's facing, so Ahead(3) is always 3 units
	/// toward world +z from the player.
	/// </summary>
	protected static Vector3 Ahead(float z, float x = 0) => Player.transform.position + new Vector3(x, 0, z);

	/// <summary>An NPC prefab (Resources/Npc) at z in front of the player, facing it; without ai a still target.</summary>
	protected static CharLife Npc(string name, float z, float health = 100, bool ai = false)
	{
		var npc = Object.Instantiate(Resources.Load<Transform>("Npc/" + name), Ahead(z), Quaternion.identity).GetComponent<CharLife>();
		npc.MaxHealth = health;
		// An NPC prefab without an AICharacter skips this step and the Stop call below.
		npc.GetComponent<AICharacter>()?.enabled = ai;
		// The two frames let the new NPC start up. Afterwards its movement is stopped and it is
		// put back at Ahead(z), so any drift during those frames is undone.
		EngineHost.Step(2);
		npc.GetComponent<AICharacter>()?.Stop();
		npc.GetComponent<ThirdPersonCharacter>().Move(Vector3.zero, false, false);
		npc.transform.position = Ahead(z);
		// A 180 degree turn about y faces world -z, back toward the player, who stands at the
		// smaller z.
		npc.transform.rotation = Quaternion.Euler(0, 180, 0);
		return npc;
	}

	protected static void SwitchTo(Weapon.WeaponID id)
	{
		// At most 8 clicks are tried. If the weapon never comes round, the Assert fails instead of
		// the loop running forever.
		for (int i = 0; i < 8 && Tpc.currentWeapon.weaponID != id; i++) Click("WeaponButton");
		Assert.Equal(id, Tpc.currentWeapon.weaponID);
	}
}

public class WalkTests : LevelTest
{
	[Fact]
	public void J09_JoystickWalksThePlayer_FasterWithMaxSpeed_CameraFollows_PanelsFollowOrientation()
	{
		Load();
		var joy = Named("MobileJoystick");
		// Pushes the joystick straight up by 100 pixels for half a second and releases it. It
		// asserts that the player stops dead two frames after release and returns the distance
		// covered.
		float Walk()
		{
			var from = Player.transform.position;
			EngineHost.PointerDown(joy, new Vector2(200, 200));
			EngineHost.Drag(joy, new Vector2(200, 300));
			EngineHost.RunSeconds(0.5f);
			EngineHost.PointerUp(joy, new Vector2(200, 300));
			EngineHost.Step(2);
			Assert.Equal(Vector3.zero, Player.GetComponent<Rigidbody>().velocity);
			return (Player.transform.position - from).magnitude;
		}
		float slow = Walk();
		Assert.InRange(slow, 1f, 2.5f);
		Assert.InRange(Vector3.Distance(Camera.main.transform.position, Player.transform.position), 1f, 2f);
		// Setting Max_speed to 2 must roughly double the half-second walk, within the range 1.9 to
		// 2.1 times the first one.
		Params.Max_speed = 2;
		Assert.InRange(Walk() / slow, 1.9f, 2.1f);

		var heading = Player.transform.rotation;
		EngineHost.PointerDown(joy, new Vector2(200, 200));
		EngineHost.Drag(joy, new Vector2(200, 300));
		EngineHost.RunSeconds(3);
		Assert.InRange(Quaternion.Angle(heading, Player.transform.rotation), 0f, 2f);   // a straight push keeps the heading
		// Moving the stick 50 pixels right while still pushed up must turn the player toward its
		// earlier right side. The dot product above 0.3 means the new forward leans clearly that
		// way.
		EngineHost.Drag(joy, new Vector2(250, 300));
		EngineHost.RunSeconds(0.5f);
		EngineHost.PointerUp(joy, new Vector2(250, 300));
		Assert.True(Vector3.Dot(Player.transform.forward, heading * Vector3.right) > 0.3f, "up and right turns right");
		Assert.InRange(Vector3.Distance(Camera.main.transform.position, Player.transform.position), 1f, 2f);

		Assert.NotNull(Named("HorizontalPanel"));
		// Switches to portrait. The landscape screen is set back before the Assert, so a failing
		// check does not leave the next steps in portrait.
		EngineHost.SetScreen(1080, 1920);
		EngineHost.Step();
		bool portrait = Named("VerticalPanel") && !Named("HorizontalPanel");
		EngineHost.SetScreen(1920, 1080);
		Assert.True(portrait);
	}

	[Theory]
	[InlineData(true, 0.5f, true)]
	[InlineData(false, 0.5f, true)]   // tilt alone turns the walk
	[InlineData(false, 0.2f, false)]  // tilt under 0.3 counts as none
	public void J09_TiltControls_HoldWalksForward_TiltOver03Steers(bool hold, float tilt, bool moves)
	{
		Load();
		// Switches from the joystick control to the alternative scheme, where the mouse button
		// held means walk and the x acceleration steers.
		Player.GetComponent<ThirdPersonUserControl>().enabled = false;
		Player.GetComponent<AlternativeUIController>().enabled = true;
		EngineHost.SetMouseButton(0, hold);
		EngineHost.SetAcceleration(new Vector3(tilt, 0, 0));
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(moves, Player.GetComponent<Rigidbody>().velocity.magnitude > 1);
	}
}

public class ExperienceTests : LevelTest
{
	[Fact]
	public void J10_LevelUpsGiveFivePointsEach_BlinkTheCharacterButton_PanelShowsProgress()
	{
		Load();
		// 150 XP passes the level 1 threshold of 100, which gives 5 points.
		AchievementsManager.AddXP(150);
		Assert.Equal(5, Params.ExpirencePoints);
		var button = Named("CharacterButton").GetComponent<Image>();
		// The alpha is read twice, three frames apart. Different values show that the button is
		// blinking.
		EngineHost.Step(3);
		float alpha = button.color.a;
		EngineHost.Step(3);
		Assert.NotEqual(alpha, button.color.a);

		// Holding O for one frame must leave 650 XP, which is 150 + 500. Since 650 passes the 600
		// threshold, the player reaches level 3 with 3 × 5 = 15 points.
		EngineHost.SetKey(KeyCode.O, true);
		EngineHost.Step();
		EngineHost.SetKey(KeyCode.O, false);
		Assert.Equal(650, AchievementsManager.CurrentXP);
		Assert.Equal(3, AchievementsManager.CurrentLvl);
		Assert.Equal(15, Params.ExpirencePoints);

		Click("CharacterButton");
		// Opening the character panel stops the blinking at alpha 0.
		Assert.Equal(0, button.color.a);
		// Progress is measured inside the current level. (650 − 600) / (1000 − 600) = 50 / 400 =
		// 0.125, with 1000 as the next threshold.
		Assert.Equal("650/1000", TextOf("TextCurExp"));
		Assert.Equal(0.125f, Fill("ImageCurExp"));
		Assert.Equal("15", TextOf("TextCurExpPoints"));
	}

	// "Experience needed for each level 0..99, ascending: 0, 100, 300, 600..."
	[Theory]
	[InlineData(99, 0)]
	[InlineData(100, 1)]
	[InlineData(299, 1)]
	[InlineData(300, 2)]
	[InlineData(600, 3)]
	[InlineData(10000000, 99)]
	public void J10_LevelIsTheLastThresholdReached(int xp, int level)
	{
		// The level is the highest threshold that does not exceed the XP. For example, 299 is
		// still level 1 and 10,000,000 is capped at level 99.
		AchievementsManager.AddXP(xp);
		Assert.Equal(level, AchievementsManager.CurrentLvl);
	}
}

public class PointsTests : LevelTest
{
	[Fact]
	public void J11_PointsBuyStats_MinusRefundsOnlyThisVisit_ResetCosts1000()
	{
		Load(("expirencePoints", 3));
		Click("CharacterButton");
		// An open character panel pauses the game.
		Assert.Equal(0, Time.timeScale);
		// Two speed points and one health point use all three points, so the strength click is
		// refused.
		Click("ParamsEditSpeedPlus", 2);
		Click("ParamsEditHealthPlus");
		Click("ParamsEditStrangthPlus");   // no points left
		// Each point adds 0.1 to a stat. A health stat of 1.1 gives MaxHealth 110, and the current
		// health is raised to 110 with it.
		Assert.Equal(1.1f, Params.Max_health, 3);
		Assert.Equal(1f, Params.Max_strangth);
		Assert.Equal(1.2f, Tpc.m_AnimSpeedMultiplier, 3);
		Assert.Equal(110f, Life.MaxHealth, 3);
		Assert.Equal(110f, Life.CurrentHealth, 3);
		Assert.Equal("0", TextOf("TextCurExpPoints"));
		// The minus takes back one point raised on this visit, leaving speed at 1.1 and one point
		// free.
		Click("ParamsEditSpeedMinus");
		Assert.Equal(1.1f, Params.Max_speed, 3);
		Assert.Equal(1, Params.ExpirencePoints);

		// Reset is accepted with no money, so it only shows the notification and leaves the stats
		// as they are.
		Click("ResetPoints");
		EngineHost.Click(Find<DialogWindow>().acceptButton.gameObject);
		EngineHost.Step(2);
		Assert.Equal("Not enough money", Find<UINotification>().messageText.text);
		Assert.Equal(1.1f, Params.Max_speed, 3);

		// With 1250 gold, the reset costs 1000 and leaves 250. It returns the speed and health
		// tenths (2 points) plus the 1 unspent point, for a total of 3.
		AchievementsManager.AddGold(1250);
		Click("ResetPoints");
		Assert.Equal("Reset all points for 1000?", Find<DialogWindow>().messageText.text);
		EngineHost.Click(Find<DialogWindow>().acceptButton.gameObject);
		EngineHost.Step(2);
		Assert.Equal(250, Params.Money);
		Assert.Equal(3, Params.ExpirencePoints);
		Assert.Equal(1f, Params.Max_speed);
		Click("ParamsEditHealthMinus");    // already back at the points held on opening
		Assert.Equal(1f, Params.Max_health, 3);

		// After the reload, the stamina point bought here must still be there, both in the saved
		// parameters and in the character, with 3 − 1 = 2 points left.
		Click("ParamsEditStaminaPlus");
		Click("CloseCharacterPanel");
		Assert.Equal(1, Time.timeScale);
		EngineHost.LoadScene("Level1");
		EngineHost.Step();
		Assert.Equal(1.1f, Params.Max_stamina, 3);
		Assert.Equal(1.1f, Tpc.staminaMaxParam, 3);
		Assert.Equal(2, Params.ExpirencePoints);
	}

	// Each tenth above 1 comes back as a point, also after many steps (the float sums drift below the whole tenths);
	// the minus of a stat not raised on this visit takes none of them back.
	[Theory]
	[InlineData("Speed", "Strangth")]
	[InlineData("Strangth", "Stamina")]
	[InlineData("Stamina", "Health")]
	[InlineData("Health", "Speed")]
	public void J11_ResetRefundsEveryPointSpent(string stat, string other)
	{
		// 13 plus clicks raise the stat to 2.3 and spend every point. The minus on the other stat
		// finds nothing raised there and must give none back.
		Load(("expirencePoints", 13), ("Money", 1000));
		Click("CharacterButton");
		Click("ParamsEdit" + stat + "Plus", 13);
		Click("ParamsEdit" + other + "Minus");
		Assert.Equal(0, Params.ExpirencePoints);
		Click("ResetPoints");
		EngineHost.Click(Find<DialogWindow>().acceptButton.gameObject);
		// The points must be back right after the accept click, with no frame stepped.
		Assert.Equal(13, Params.ExpirencePoints);
	}
}

public class HealthTests : LevelTest
{
	[Fact]
	public void J12_DamageShowsOnBothBars_DeathShowsTheEndAndCounts_ReplayRestoresHealth()
	{
		Load();
		// A 30 damage hit out of 100 must show 0.7 on both the HUD indicator and the health bar
		// fill.
		Life.TakeDamage(30);
		EngineHost.Step(6);
		Assert.Equal(0.7f, Fill("LifeIndicator"), 3);
		Assert.Equal(0.7f, Fill("Fill"), 3);
		var bar = Named("Healthbar");
		var fill = Named("Fill").GetComponent<Image>();
		bar.SetActive(false);              // a hidden bar is left as it was
		Life.TakeDamage(10);
		Assert.Equal(0.7f, fill.fillAmount, 3);
		bar.SetActive(true);
		// The hits come to 30 + 10 + 80 = 120, which is more than the 100 health, so the player
		// dies and the end panel shows.
		Life.TakeDamage(80);
		Assert.NotNull(Named("EndPanel"));
		ThrowBody(1500, 10);               // a hit after death: the end panel pauses the game, the death counts once
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(1, DeadController.GetCountDead());
		Click("ReplayButton");
		Assert.Null(Named("EndPanel"));
		Assert.False(AppInfo.Instance.Pause);
		// Replay must hide the end panel, unpause the game and restore full health.
		Assert.Equal(100, Life.CurrentHealth);
	}

	[Fact]
	public void J12_NpcDeathTurnsOnItsRagdollAndDropsMoney_WalkingOverItGives100()
	{
		Load();
		var npc = Npc("Pedestrian", 3);
		// 150 damage is more than the NPC's default 100 MaxHealth, so it dies. The ragdoll then
		// takes over from the Animator.
		npc.TakeDamage(150);
		EngineHost.Step();
		var hips = npc.transform.Find("Hips");
		Assert.False(npc.GetComponent<Animator>().enabled);
		Assert.True(hips.GetComponent<Collider>().enabled);
		Assert.NotNull(hips.GetComponentInChildren<CharacterJoint>());
		var money = Find<MoneyPachka>().transform;
		// The money pack is checked one frame after death, at about 1 unit above the ground, to
		// one decimal place.
		Assert.Equal(1f, money.position.y, 1);
		EngineHost.RunSeconds(1.5f);
		// The player is still 3 units away, so after 1.5 s nothing has been picked up.
		Assert.Equal(0, Params.Money);
		// Puts the player 0.5 units beside the pack, at the ground height of y = 0.
		Player.transform.position = money.position + new Vector3(0.5f, -money.position.y, 0);
		EngineHost.RunSeconds(1.2f);       // the pack lasts a second after paying: it pays once
		Assert.Equal(100, Params.Money);
	}

	// "after RenewFireResistance with 50 and hits of 20, it goes 50, 30, 10, then -10, and only the next hit reaches health"
	[Fact]
	public void J12_FireResistanceAbsorbsFireBeforeHealth()
	{
		Load();
		Life.RenewFireResistance();
		// The damage is dealt lazily, inside Assert.Equal's enumeration, once per element.
		// Resistance goes 50 → 30 → 10 → −10, so only the fourth hit takes 20 from health.
		var health = Enumerable.Range(0, 4).Select(i => { Life.DealFireDamage(20); return Life.CurrentHealth; });
		Assert.Equal(new[] { 100f, 100f, 100f, 80f }, health);
	}

	// "speed 10 and mass 1500 give 15"; 5 or less does nothing; a hit knocks the player down for a while.
	[Theory]
	[InlineData(1500, 10, 85)]
	[InlineData(1000, 5, 100)]
	public void J12_ABodyRunningIntoThePlayerHurtsBySpeedTimesMass(float mass, float speed, float health)
	{
		Load();
		// 1500 at 10 must take 15, leaving 85. 1000 at 5 is at the limit and takes nothing.
		ThrowBody(mass, speed);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(health, Life.CurrentHealth, 3);
		Tpc.Move(Vector3.forward, false, false);
		// Only a player who was hit is knocked down and cannot move forward above 1 unit/s right
		// after.
		Assert.Equal(health == 100, Player.GetComponent<Rigidbody>().velocity.z > 1);
	}

	static void ThrowBody(float mass, float speed)
	{
		var car = Build.Go("Car");
		// A free box body 3 units ahead and 0.5 up, without gravity, sent toward the player along
		// −z.
		car.transform.position = Ahead(3) + Vector3.up * 0.5f;
		car.AddComponent<BoxCollider>();
		car.Add<Rigidbody>(("mass", mass), ("useGravity", false)).velocity = new Vector3(0, 0, -speed);
	}
}

public class ItemsTests : LevelTest
{
	[Fact]
	public void J13_AidAndEnergeticWorkWhenCarriedAndNeeded_CountsShow_StaminaDrainsAndComesBack()
	{
		Load(("inventarAids", 1), ("inventarEnergetics", 2), ("inventarKnife", 1));
		// Five attack presses with a knife must drain stamina to about half. Two seconds later it
		// must read about 0.7, showing recovery.
		for (int i = 0; i < 5; i++) { Fire(true); Fire(false); }
		EngineHost.Step(6);
		Assert.Equal(0.5f, Fill("StaminaIndicator"), 1);
		EngineHost.RunSeconds(2);
		Assert.Equal(0.7f, Fill("StaminaIndicator"), 1);
		// Leaves the player at 40 health, so the first aid is needed.
		Life.TakeDamage(60);

		Click("CharacterButton");
		// The counts show the stock loaded above: one knife, one aid and two energetics.
		Assert.Equal(new[] { "1", "1", "2" }, new[] { "knife", "aid", "energetic" }.Select(x => TextOf("CurKnifeCount_" + x)));
		Click("UseAid");
		Assert.Equal(100, Life.CurrentHealth);
		Click("UseAid");                   // full health: kept
		Life.TakeDamage(10);
		// The only aid was used by the first click, so health stays at 90.
		Click("UseAid");                   // none left
		Assert.Equal(90, Life.CurrentHealth);
		Click("UseEnergetic");
		// An energetic brings stamina to full, so the second one is kept and one remains.
		Assert.Equal(1f, Tpc.staminaParam);
		Click("UseEnergetic");             // full stamina: kept
		Assert.Equal(new[] { "0", "1" }, new[] { "aid", "energetic" }.Select(x => TextOf("CurKnifeCount_" + x)));
	}
}

public class MeleeTests : LevelTest
{
	[Theory]
	[InlineData("Thug")]       // AICharacter
	[InlineData("Hooligan")]   // AIChar
	public void J14_PunchHurtsAndPushesTheNpcInFront_ItFightsBack(string name)
	{
		Load();
		var npc = Npc(name, 1.2f, ai: true);
		// A fixed seed makes the punch and the NPC's reply repeatable between runs.
		Random.InitState(1);
		Fire(true);
		// One punch with default strength takes 10 health.
		Assert.Equal(90, npc.CurrentHealth);
		Fire(false);
		EngineHost.RunSeconds(6);
		// After six seconds the NPC's AI must have hit the player back.
		Assert.True(Life.CurrentHealth < 100);
	}

	[Theory]
	[InlineData(Weapon.WeaponID.noWeapon, 1.5f, 85)]
	[InlineData(Weapon.WeaponID.knife, 1.5f, 62.5f)]
	public void J14_MeleeDamageIsTheWeaponsTimesStrength(Weapon.WeaponID weapon, float strength, float health)
	{
		Load(("inventarKnife", 1));
		Params.Max_strangth = strength;
		SwitchTo(weapon);
		var npc = Npc("Thug", 1.2f);
		Fire(true);
		// The damage is the weapon's base times strength: the fist gives 10 × 1.5 = 15 (85 left)
		// and the knife 25 × 1.5 = 37.5 (62.5 left).
		Assert.Equal(health, npc.CurrentHealth, 3);
		Assert.True(npc.GetComponent<Rigidbody>().velocity.magnitude > 1, "pushed");
	}
}

public class GunTests : LevelTest
{
	[Fact]
	public void J15_PistolFiresAtItsIntervalWhileAmmoLasts_ReloadsFromTheInventory_PatronsTextShows()
	{
		Load(("inventarDEgal", 1), ("inventarPatronsPistol", 3));
		Click("WeaponButton");            // the knife is not owned: fist → pistol
		Assert.IsType<Pistol>(Tpc.currentWeapon);
		var npc = Npc("Thug", 5, 1000);
		Fire(true);
		// The first shot comes once the 1 s reload ends. Each hit takes 50.
		EngineHost.RunSeconds(1.3f);       // a reload of 1 s, then one shot per 0.5 s
		Assert.Equal(950, npc.CurrentHealth);
		// By 3 s, shots at about 1.0, 1.5 and 2.0 s have used all 3 rounds: 1000 − 3 × 50 = 850.
		EngineHost.RunSeconds(1.7f);
		Assert.Equal(0, Params.InventarPatronsPistol);
		Assert.Equal(850, npc.CurrentHealth);   // three rounds, three hits
		Assert.Equal("0/12", TextOf("PatronsText"));
		// With no rounds left, holding fire for two more seconds does nothing.
		EngineHost.RunSeconds(2);
		Assert.Equal(850, npc.CurrentHealth);
		Tpc.currentWeapon.bulletsConsumedPerShot = 2;   // three rounds give two shots, the last with one round
		Params.InventarPatronsPistol = 3;
		EngineHost.RunSeconds(4);
		// The two shots from the new 3 rounds take 2 × 50, so 850 − 100 = 750.
		Assert.Equal(750, npc.CurrentHealth);
	}

	[Theory]
	[InlineData("", "noWeapon")]
	[InlineData("inventarKnife inventarRPG", "knife rocketgun noWeapon")]
	[InlineData("inventarAk47 inventarShotgun inventarMolotov", "automatic shotgun molotov noWeapon")]
	public void J15_WeaponButtonCyclesTheOwnedWeaponsInAssetOrder(string owned, string cycle)
	{
		// Each listed key is stored with count 1. The empty string gives no keys, so only the fist
		// stays in the cycle.
		Load(owned.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(k => (k, 1)).ToArray());
		// One click per expected name, each recording the weapon it lands on. Every cycle ends
		// back at noWeapon.
		Assert.Equal(cycle, string.Join(" ", cycle.Split(' ').Select(_ => { Click("WeaponButton"); return Tpc.currentWeapon.weaponID.ToString(); })));
	}

	[Fact]
	public void J15_RocketExplosionHurtsPeopleAndCarsAround()
	{
		Load(("inventarRPG", 1), ("inventarPatronsRockets", 1));
		SwitchTo(Weapon.WeaponID.rocketgun);
		var npc = Npc("Thug", 8, 1000);
		var car = Build.Go("Car");
		// The car is 8 ahead and 2 to the side, close to the NPC, so one explosion reaches both.
		car.transform.position = Ahead(8, 2) + Vector3.up * 0.5f;
		car.AddComponent<BoxCollider>();
		Build.Go("Door", car.transform).AddComponent<BoxCollider>();   // a body is hurt once, whatever its colliders
		var carLife = car.Add<CarLife>(("maxHealth", 1000f));
		Fire(true);
		EngineHost.RunSeconds(3);
		// The NPC must be hurt by at least 50 but still alive. The car must lose between 100 and
		// 200 of its 1000, which would be exceeded if each collider counted.
		Assert.InRange(npc.CurrentHealth, 1, 950);
		Assert.InRange(carLife.CurrentHealth, 800, 900);
		Assert.Equal(0, Params.InventarPatronsRockets);
	}

	[Fact]
	public void J15_MachineGunFiringTurnsTheSpineToAim()
	{
		Load(("inventarAk47", 1), ("inventarPatronsVintovka", 30));
		// A turn of 90 degrees about y, so that the aim has to turn the spine away from the
		// player's own facing.
		Player.transform.rotation = Quaternion.Euler(0, 90, 0);
		SwitchTo(Weapon.WeaponID.automatic);
		var spine = Player.transform.Find("Spine");
		var aim = Player.GetComponent<SpineRotate>();
		Fire(true);
		EngineHost.RunSeconds(2.2f);   // a reload of 2 s, then the first shots
		Assert.True(aim.enabled);
		Assert.NotEqual(Quaternion.identity, spine.localRotation);
		var shoulder = spine.Find("LeftShoulder").localRotation;   // turned about the character's right
		// The shoulder must be turned by more than 1 degree while keeping its local x axis fixed
		// within 0.01.
		Assert.True(Quaternion.Angle(shoulder, Quaternion.identity) > 1 && (shoulder * Vector3.right - Vector3.right).magnitude < 0.01f);
		Assert.True(Params.InventarPatronsVintovka < 30);
		Fire(false);
		// Releasing the attack turns the aiming off again.
		Assert.False(aim.enabled);
	}

	[Fact]
	public void J15_EnemyPistolShootsWhileItsOwnerAttacks()
	{
		Load();
		var guard = Npc("Bodyguard", 4).GetComponent<ThirdPersonCharacter>();
		// The guard faces −z, so its right hand is on world −x. Moving the player 0.3 that way
		// puts it in the shot line.
		Player.transform.position = Ahead(0, -0.3f);   // in the line of the bodyguard's right hand
		guard.Attake();
		EngineHost.RunSeconds(0.8f);
		// Within 0.8 s the guard's pistol must have taken 50 of the player's 100 health.
		Assert.Equal(50, Life.CurrentHealth);
	}
}

public class MolotovTests : LevelTest
{
	[Fact]
	public void J16_ThrownMolotovBreaksIntoFire_ItBurnsAndSticksToTheNpc()
	{
		Load(("inventarMolotov", 2));
		SwitchTo(Weapon.WeaponID.molotov);
		var npc = Npc("Thug", 12, 1000);
		Fire(true);
		EngineHost.RunSeconds(1.5f);       // a reload of 1 s, then the throw
		Fire(false);
		// One of the two bottles is used up by the throw.
		Assert.Equal(1, Params.InventarMolotov);
		EngineHost.RunSeconds(1);
		Assert.NotNull(Find<Fire>());
		Assert.True(npc.CurrentHealth < 1000);
		// The fire must burn the NPC and also attach a Fire below it.
		Assert.NotNull(npc.GetComponentInChildren<Fire>());
	}

	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]   // resistance absorbs the first second of fire and the fire does not catch
	[InlineData(true, true, 2.5f)]   // used up (below zero), it catches
	public void J16_FireBurnsAndSticksOnlyOnceResistanceIsGone(bool resistant, bool burns, float seconds = 0.9f)
	{
		Load();
		var npc = Npc("Thug", 10);
		npc.maxFireResistance = 49.9f;
		if (resistant) npc.RenewFireResistance();
		// A fire prefab is dropped right at the NPC's feet, without any throw.
		Object.Instantiate(Resources.Load<Fire>("Weapons/Fire"), npc.transform.position, Quaternion.identity);
		EngineHost.RunSeconds(seconds);
		// Burning and the attached Fire must go together: both or neither.
		Assert.Equal(burns, npc.CurrentHealth < 100);
		Assert.Equal(burns, npc.GetComponentInChildren<Fire>() != null);
	}
}

public class ShopTests : LevelTest
{
	[Fact]
	public void J17_ShopOpensForThePlayer_SellsForMoney_HidesOwned_ClosesAndResumes()
	{
		Load(("Money", 1000), ("inventarAk47", 1));
		Player.transform.position = Named("GunShop").transform.position;
		EngineHost.Step(2);
		// Standing on the gun shop opens its panel within two frames and pauses the game.
		Assert.NotNull(Named("ShopPanel"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Named("Buy_ak47").GetComponent<Button>().enabled);      // owned
		Assert.False(Named("Buy_rpg").GetComponent<Image>().enabled);        // too dear
		// The second knife is refused because one is already owned. The armour is refused because
		// only 450 is left by then.
		foreach (var item in new[] { "knife", "knife", "aid", "energetic", "ammo_gun_10", "ammo_rpg_rocket", "ammo_armor" }) Click("Buy_" + item);
		Assert.Equal(450, Params.Money);   // the knife once; the armour (500) is too dear
		Assert.Equal(new[] { 1, 1, 1, 10, 1, 0 }, new[] { Params.InventarKnife, Params.InventarAids, Params.InventarEnergetics,
			Params.InventarPatronsPistol, Params.InventarPatronsRockets, Params.InventarArmor });
		Assert.False(Named("Buy_knife").GetComponent<Image>().enabled);
		// The ad button adds 1000 and removes the offer. The armour at 500 then goes through: 1450
		// − 500 = 950.
		Click("ShowAdsByBtn");
		Assert.Equal(1450, Params.Money);
		Assert.Null(Named("AdsOffer"));
		Click("Buy_ammo_armor");
		Assert.Equal(950, Params.Money);
		Assert.Equal(100, Params.InventarArmor);
		Click("CloseMagazeBtn");
		Assert.Null(Named("ShopPanel"));
		// Closing the shop resumes the game.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void J17_MagazBtnTogglesTheShopWithAnInterstitial_BayPatronsSpends100OfTheBalance()
	{
		// The balance is stored directly under its own key, with no character suffix, before the
		// scene loads.
		PlayerPrefs.SetInt("balance", 150);
		Load();
		int shown = AdsManager.Instance.interstitialsShown;
		Click("MagazBtn");
		Assert.NotNull(Named("ShopPanel"));
		// Opening the shop with this button shows exactly one interstitial.
		Assert.Equal(shown + 1, AdsManager.Instance.interstitialsShown);
		Assert.Equal(1, AdvertisingController.GetCountIntersitial());
		int patrons = PatronsText.patronsCount;
		Click("BayPatrons");
		// The first buy leaves 150 − 100 = 50, which is too little for a second one, so only 100
		// patrons are added.
		Click("BayPatrons");               // 50 left: refused
		EngineHost.RunSeconds(0.5f);
		Assert.Equal("50", TextOf("Balance"));
		Assert.Equal(patrons + 100, PatronsText.patronsCount);
		Click("MagazBtn");
		Assert.Null(Named("ShopPanel"));
		// Closing with the same button shows no further interstitial.
		Assert.Equal(shown + 1, AdsManager.Instance.interstitialsShown);
	}
}
