// Jobs J18–J26 on Level1 as the example builds it: cars, traffic, people, quests and their goals, taxi, race, hero jobs, casino.
using System;
using System.Linq;
using UnityEngine;
using Quest.Racing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The class keeps no fields of its own. Each test loads Level1 through Level or Quest, then drives
/// the game one simulated frame at a time with EngineHost input. It reads results back from the
/// game's singletons, its PlayerPrefs keys and objects found in the scene.
/// </summary>
public class CityJobsTests : GameTest
{
	/// <summary>Loads Level1 and waits for the player (built by the player's part of the level).</summary>
	protected static Transform Level()
	{
		// Seeding Unity's random generator before the scene loads makes random spawns and choices
		// repeat from run to run. J21_RandomQuestsFollowTheList still accepts either of two
		// quests.
		UnityEngine.Random.InitState(7);
		EngineHost.LoadScene("Level1");
		// The loop steps at most 50 frames and stops as soon as CharParameters.inst is set. If
		// that never happens, the assert below fails instead of a null reference showing up later
		// in the test.
		for (int i = 0; i < 50 && CharParameters.inst == null; i++) EngineHost.Step();
		// Two more frames let objects that appeared together with the player run their first
		// updates before a test moves anything.
		EngineHost.Step(2);
		Assert.NotNull(CharParameters.inst);
		return CharParameters.inst.transform;
	}

	/// <summary>
	/// Zeroing the velocity keeps a teleported body from carrying its old momentum to the new spot.
	/// The height is always set to 0, and t must have a Rigidbody.
	/// </summary>
	protected static void Put(Transform t, float x, float z) { t.position = new Vector3(x, 0, z); t.GetComponent<Rigidbody>().velocity = Vector3.zero; }
	/// <summary>
	/// Tests read activeSelf on this object to learn whether getting into a car is offered at that
	/// moment.
	/// </summary>
	protected static GameObject CarButton => CarEnterBtn.inst.gameObject;
	protected static void Press(string name) => EngineHost.Click(Named(name));
	/// <summary>
	/// Only root objects count, and a name only has to begin with the prefix, so
	/// "TrafficCar(Clone)" matches "TrafficCar". FindObjectsOfType skips inactive objects, so
	/// hidden pooled copies are not returned.
	/// </summary>
	protected static Transform[] Roots(string prefix) => UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name.StartsWith(prefix)).ToArray();

	/// <summary>
	/// The prefab is loaded from Resources under "Npc/" and placed at height 0 with no rotation.
	/// The result is null if the prefab's root has no T component.
	/// </summary>
	protected static T Spawn<T>(string npc, float x, float z) where T : Component =>
		UnityEngine.Object.Instantiate(Resources.Load<Transform>("Npc/" + npc), new Vector3(x, 0, z), Quaternion.identity).GetComponent<T>();

	/// <summary>Waits for GTAQuestSystem's offer and accepts it in the dialog; gives the spawned quest.</summary>
	protected static BaseQuest Accept(float wait = 20)
	{
		// The offer dialog has to exist before its accept button can be clicked. A missing offer
		// fails here with a clear message.
		Assert.True(Until(() => Find<GTADialogWindow>() != null, wait), "a quest is offered");
		EngineHost.Click(Find<GTADialogWindow>().acceptButton.gameObject);
		// Two frames give the quest system time to spawn the quest object before CurrentQuest is
		// read.
		EngineHost.Step(2);
		return GTAQuestSystem.inst.CurrentQuest;
	}

	/// <summary>Level1 with the saved quest index at the given quest, accepted once offered.</summary>
	protected static BaseQuest Quest(int index)
	{
		// The saved index is written before the scene loads, so the quest system reads it at
		// start-up. Indices start at 0, as Done's index + 1 check shows.
		PlayerPrefs.SetInt("CurQuest", index);
		Level();
		return Accept(7);
	}

	protected static void Done(BaseQuest quest, int index, float seconds = 3)
	{
		// The test relies on Unity's overloaded ==, which makes a destroyed object compare equal
		// to null. The local variable is never set to null itself.
		Assert.True(Until(() => quest == null, seconds), "the quest ends");
		// A successful quest moves the saved quest number one past the finished quest. A failed
		// quest leaves it where it was, which several tests check directly.
		Assert.Equal(index + 1, GTAQuestSystem.GetCurrentNumberQuest());
	}

	protected static void Tap()
	{
		// The button goes down and up on separate frames, so the game sees both the press and the
		// release.
		EngineHost.SetMouseButton(0, true);
		EngineHost.Step();
		EngineHost.SetMouseButton(0, false);
		EngineHost.Step();
	}

	/// <summary>Runs frames until the condition holds or the seconds are over; tells whether it holds.</summary>
	protected static bool Until(Func<bool> done, float seconds)
	{
		// Time counts in simulated frames, not wall-clock time. With a frame time of 0.02, seconds
		// = 1 allows at most 50 frames, and seconds ≤ 0 steps none. The final done() call counts a
		// condition that became true on the last frame.
		for (float t = 0; t < seconds && !done(); t += EngineHost.FrameTime) EngineHost.Step();
		return done();
	}

	[Fact]
	public void J18_EnterParkedCarDriveAndLeave()
	{
		var player = Level();
		var parked = Named("ParkedCar");
		// This spot is close enough to ParkedCar for the enter button to appear after two frames.
		Put(player, 3.5f, 0);
		EngineHost.Step(2);
		Assert.True(CarButton.activeSelf);
		CharLife inLife = null, outLife = null;
		// The listeners record which CharLife the enter and exit events report. Later asserts
		// compare these with the player's own CharLife.
		CarEnterBtn.inst.OnGetInTheCar.AddListener((c, car) => inLife = c);
		CarEnterBtn.inst.OnGetOutTheCar.AddListener((c, car) => outLife = c);

		// Entering swaps the parked placeholder for a Sedan clone at (5,0,0). The placeholder is
		// hidden, the car camera follows the clone, and the walking player is switched off.
		EngineHost.Click(CarButton);
		var car = CarEnterBtn.inst.GetTargetCar();
		Assert.False(parked.activeSelf);
		Assert.Equal("Sedan(Clone)", car.name);
		Assert.Equal(new Vector3(5, 0, 0), car.position);
		Assert.Same(car, RCC_Camera.Instance.playerCar);
		Assert.False(player.gameObject.activeSelf);
		Assert.Same(CharParameters.inst.clf, inLife);

		var joy = Named("DriveJoystick");   // the driving controls' own joystick, pushed straight up
		// Dragging 100 pixels straight up on the drive joystick and holding it for 3 s should
		// carry the car more than 10 units along +z.
		EngineHost.PointerDown(joy, new Vector2(200, 200));
		EngineHost.Drag(joy, new Vector2(200, 300));
		EngineHost.RunSeconds(3);
		EngineHost.PointerUp(joy, new Vector2(200, 300));
		Assert.True(car.position.z > 10, "the car drives forward: " + car.position);
		Assert.True(car.GetComponent<Rigidbody>().velocity.magnitude > 10);

		// Leaving puts the player 2 units to the right of the car. The player keeps the car's
		// forward speed, and the car can no longer be controlled.
		EngineHost.Click(CarButton);
		Assert.True(player.gameObject.activeSelf);
		Assert.Equal(car.position + car.right * 2, player.position);
		Assert.True(player.GetComponent<Rigidbody>().velocity.z > 10, "thrown out at speed");
		Assert.Same(CharParameters.inst.clf, outLife);
		Assert.False(car.GetComponent<RCC_CarControllerV3>().canControl);
	}

	[Theory]
	[InlineData(0.9f, true)]
	[InlineData(5f, false)]
	public void J18_EnterButtonNearStoppedCarOnly(float speed, bool shown)
	{
		var player = Level();
		var car = Named("SportCar").transform;
		// At 0.9 the button still shows and at 5 it does not, so the cut-off for a stopped car
		// lies between these two speeds.
		car.GetComponent<Rigidbody>().velocity = car.forward * speed;
		player.position = car.position + car.right * 1.5f;
		EngineHost.Step(1);
		Assert.Equal(shown, CarButton.activeSelf);
		// Moving the player 20 units behind the origin must hide the button again, whatever the
		// case above showed.
		Put(player, 0, -20);
		EngineHost.Step(1);
		Assert.False(CarButton.activeSelf);
	}

	[Fact]
	public void J18_EnterKeyOfRCCEnterExitPlayer()
	{
		// As in the car package's demo: the walker looks through a camera of its own, so the script may switch the car camera off.
		var player = Level();
		// Stopping every generator keeps spawned cars and pedestrians out of the way of the walk
		// to SportCar.
		foreach (var g in UnityEngine.Object.FindObjectsOfType<Generator>()) g.StopGenerate();
		Find<FootPassangersGenerator>().StopGenerate();
		Put(player, -2.5f, 0);
		// A yaw of -90 degrees turns the player to face -x, toward the car that the E key then
		// enters.
		player.rotation = Quaternion.Euler(0, -90, 0);
		player.gameObject.AddComponent<CharacterController>().enabled = false;
		// The camera is a child of the player at eye height (1.2) and is tagged MainCamera, so the
		// enter script looks from the walker's own view.
		var eyes = Build.Go("Eyes", player, typeof(Camera), typeof(RCCEnterExitPlayer));
		eyes.tag = "MainCamera";
		eyes.transform.localPosition = new Vector3(0, 1.2f, 0);
		EngineHost.Step(1);
		// E is held for exactly one frame, which is enough to enter SportCar and gain control of
		// it.
		EngineHost.SetKey(KeyCode.E, true);
		EngineHost.Step(1);
		EngineHost.SetKey(KeyCode.E, false);
		Assert.True(CarEnterBtn.inst.inCar);
		Assert.Equal("SportCar", CarEnterBtn.inst.GetTargetCar().name);
		Assert.True(CarEnterBtn.inst.GetTargetCar().GetComponent<RCC_CarControllerV3>().canControl);
		Assert.False(player.gameObject.activeSelf);
	}

	[Fact]
	public void J19_TrafficAndParkedCarsLiveNearTheCamera()
	{
		var player = Level();
		// Three seconds let the generators fill their pools before the player is put back at the
		// origin.
		EngineHost.RunSeconds(3);
		Put(player, 0, 0);
		EngineHost.Step();
		Assert.False(CarButton.activeSelf, "the pooled cars, hidden at the origin, offer no seat");
		var traffic = Roots("TrafficCar");
		var parked = Roots("Parked").Where(t => t.name != "ParkedCar").ToArray();
		// Two traffic cars and two parked cars should be generated, with ParkedCar left out of the
		// count. Each parked car stands at z = -25, and its StayCar ID is 1 for vans and 0
		// otherwise.
		Assert.Equal(2, traffic.Length);
		Assert.Equal(2, parked.Length);
		Assert.All(parked, c => Assert.Equal(-25, c.position.z));
		Assert.All(parked, c => Assert.Equal(c.name.StartsWith("ParkedVan") ? 1 : 0, c.GetComponent<StayCar>().ID));

		// The AI car's first target must be a CarWayPoint. Within 20 s it moves on to the first
		// entry of that waypoint's list_otm.
		var ai = traffic[0].GetComponent<RCC_AICarController>();
		var first = ai.target;
		Assert.NotNull(first.GetComponent<CarWayPoint>());
		Assert.True(Until(() => ai.target != first, 20));
		Assert.Same(first.GetComponent<CarWayPoint>().list_otm[0].transform, ai.target);

		// With the camera 300 units away, the traffic and generated parked cars disappear, and
		// only the scene's own ParkedCar remains.
		Put(player, 0, -300);
		EngineHost.RunSeconds(2);
		Assert.Empty(Roots("TrafficCar"));
		Assert.Equal(new[] { "ParkedCar" }, Roots("Parked").Select(t => t.name));
		Put(player, 0, 0);
		EngineHost.RunSeconds(3);
		// Comparing sorted instance IDs shows that coming back brings back the same pooled cars,
		// not new copies.
		Assert.Equal(traffic.Select(t => t.GetInstanceID()).OrderBy(i => i), Roots("TrafficCar").Select(t => t.GetInstanceID()).OrderBy(i => i));

		// A parked-car generator with one prefab and a limit of 3 warms up 3 hidden copies of it.
		var van = Find<EmptyCarsGenerator>().prefabs[1];
		// Build.Go(...).Add sets the generator's prefabs and limit fields by name before its first
		// frame.
		var one = Build.Go("OneParked").Add<EmptyCarsGenerator>(("prefabs", new[] { van }), ("limit", 3));
		EngineHost.Step();
		Assert.Equal(3, one.pollObjects[0].Count(t => t.name == van.name + "(Clone)" && !t.gameObject.activeSelf));
	}

	[Theory]
	[InlineData(true, 15f)]   // a parked car: relative speed 10 times its mass 1500 over 1000
	[InlineData(false, 6f)]   // a wall without a body: half of the car's own speed 12
	public void J19_CarCollisionDamage(bool body, float damage)
	{
		Level();
		var car = Named("SportCar").GetComponent<CarLife>();
		// The obstacle is set on the line the SportCar follows when pushed along +z, so the crash
		// happens within the 1 s allowed below.
		var wall = body ? Named("ParkedCar") : Build.Go("Wall", null, typeof(BoxCollider));
		wall.transform.position = new Vector3(-5, 0.8f, 8);
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, body ? 10 : 12);
		Assert.True(Until(() => car.CurrentHealth < 1000, 1));
		// The health is compared to 3 decimal places. The expected values are 985 against a parked
		// car and 994 against the wall.
		Assert.Equal(1000 - damage, car.CurrentHealth, 3);
	}

	[Fact]
	public void J19_SwappedCarHiddenOnceTheCameraIsFarAway()
	{
		var player = Level();
		Put(player, 3.5f, 0);
		EngineHost.Step(2);
		EngineHost.Click(CarButton);
		var car = CarEnterBtn.inst.GetTargetCar();
		// Only the car swapped in on entering is given this component. The scene's other cars are
		// not checked here.
		Assert.NotNull(car.GetComponent<IsCameraFarAwayThenDestroyCar>());
		EngineHost.RunSeconds(1);
		EngineHost.Click(CarButton);
		// The player leaves after a second at rest, so the exit passes on no speed.
		Assert.Equal(Vector3.zero, player.GetComponent<Rigidbody>().velocity); // not thrown: the car stood
		// After the camera moves 100 units away, the car is still shown at 9 s and hidden by 11 s.
		Put(player, 0, -100);
		EngineHost.RunSeconds(9);
		Assert.True(car.gameObject.activeSelf, "the first check only finds the camera");
		EngineHost.RunSeconds(2);
		Assert.False(car.gameObject.activeSelf);
	}

	[Fact]
	public void J20_PedestriansLiveAroundTheCamera()
	{
		var player = Level();
		// Pedestrians are found by their FootPassagerDeadController component, so the count covers
		// walkers of any name.
		Func<Transform[]> walkers = () => UnityEngine.Object.FindObjectsOfType<FootPassagerDeadController>().Select(w => w.transform).ToArray();
		Assert.True(Until(() => walkers().Length == 3, 10));
		var first = walkers();
		var at = first.Select(w => w.position).ToArray();
		EngineHost.RunSeconds(2);
		Assert.NotEmpty(Roots("Hooligan"));
		// At least one of the first three walkers moves more than 1 unit from where it stood
		// within 2 s.
		Assert.Contains(first, w => (w.position - at[Array.IndexOf(first, w)]).magnitude > 1);

		// A 1000-point hit kills the walker. Its object is gone 5.1 s later, and the test checks
		// this through Unity's null comparison.
		first[0].GetComponent<CharLife>().TakeDamage(1000);
		EngineHost.RunSeconds(5.1f);
		Assert.True(first[0] == null, "a dead pedestrian is removed after 5 s");
		Put(player, 0, -300);
		EngineHost.RunSeconds(2);
		Assert.Empty(walkers());
		Assert.Empty(Roots("Hooligan"));
		int spawned = 0;
		// The handler is added only after the area has been emptied, so it counts nothing but the
		// three walkers spawned on return.
		NPCEventMaster.Instance.OnNPCSpawned += c => spawned++;
		Put(player, 0, -2);
		Assert.True(Until(() => walkers().Length == 3, 10));
		Assert.Equal(3, spawned);
	}

	[Fact]
	public void J20_CriminalAttacksAndPullsThePlayerOutOfTheCar()
	{
		var player = Level();
		// This spot lets the enter button reach a car once the thug has come close.
		Put(player, -3.5f, 0);
		var thug = Spawn<AICharacter>("Thug", 2, 0);
		EngineHost.Step(1);
		// A hit that names the player as its source switches the thug straight to Attack with the
		// player as its target.
		thug.GetComponent<CharLife>().TakeDamage(10, player.gameObject);
		Assert.Equal(AICharacterState.Attack, thug.CurrentState);
		Assert.Same(player, thug.AttackTarget);
		Assert.True(Until(() => Vector3.Distance(thug.transform.position, player.position) < 1.3f, 5));
		// Getting into a car while under attack makes the thug pull the player out within 4 s and
		// then go back to attacking.
		EngineHost.Click(CarButton);
		Assert.Equal(AICharacterState.GetOutFromCar, thug.CurrentState);
		Assert.True(Until(() => !CarEnterBtn.inst.inCar, 4));
		Assert.True(player.gameObject.activeSelf);
		Assert.Equal(AICharacterState.Attack, thug.CurrentState);
	}

	[Fact]
	public void J20_BystanderEscapesFromAnAICar()
	{
		Level();
		Assert.True(Until(() => Roots("TrafficCar").Length > 0, 3));
		var car = Roots("TrafficCar")[0];
		// The victim stands 3 units and the bystander 6 units to the side of the car, so the
		// bystander sees the car hurt the victim.
		var victim = Spawn<CharLife>("Pedestrian", car.position.x + 3, car.position.z);
		var bystander = Spawn<AICharacter>("Pedestrian", car.position.x + 6, car.position.z);
		EngineHost.Step(1);
		victim.TakeDamage(15, car.gameObject, 1);
		Assert.Equal(AICharacterState.Escape, bystander.CurrentState);
		var from = bystander.transform.position;
		var carAt = car.position;
		EngineHost.RunSeconds(3);
		var to = bystander.transform.position;
		// Escaping means covering more than 8 units in 3 s and ending up farther from where the
		// car was than at the start.
		Assert.True(Vector3.Distance(to, from) > 8 && Vector3.Distance(to, carAt) > Vector3.Distance(from, carAt), "the bystander runs away");
	}

	[Fact]
	public void J20_HooligansFightTogether()
	{
		var player = Level();
		Put(player, 1, -3);
		var a = Spawn<AIChar>("Hooligan", 0, 2);
		// The second hooligan is about 27 units away from the first, so only the fight itself can
		// bring it in.
		var b = Spawn<AIChar>("Hooligan", 20, 20);
		EngineHost.Step(1);
		a.GetComponent<CharLife>().TakeDamage(10, player.gameObject, 0);
		Assert.True(a.Fighting_mode_ai);
		Assert.True(Until(() => b.Fighting_mode_ai, 3), "a fight draws hooligans within 50");
		// The KickHand animator flag shows that punches are thrown. The assert after it checks
		// that the first hooligan stands within 1 unit of the player.
		Assert.True(Until(() => a.GetComponent<Animator>().GetBool("KickHand"), 5), "and throws punches at the player");
		Assert.True(Vector3.Distance(a.transform.position, player.position) < 1);
	}

	[Fact]
	public void J20_AllyHelpsThePlayer()
	{
		Level();
		var friend = Spawn<AICharacter>("Friend", 3, 0);
		var thug = Spawn<CharLife>("Thug", -3, 0);
		EngineHost.Step(2);
		// After two frames a spawned friend is already following the player.
		Assert.Equal(AICharacterState.Follow, friend.CurrentState);
		// When the thug hurts the player, the friend takes the thug as its attack target on the
		// next frame.
		CharParameters.inst.clf.TakeDamage(5, thug.gameObject);
		EngineHost.Step(1);
		Assert.Same(thug.transform, friend.AttackTarget);
	}

	[Fact]
	public void J20_FractionMapHoldsDirectedRelationsForEveryFraction()
	{
		// No scene is loaded here, so the map must work from its Instance alone.
		var map = FractionMap.Instance;
		Assert.Equal("FractionMap", map.name);
		// The map has one row for each NPCFraction value.
		Assert.Equal(System.Enum.GetNames(typeof(NPCFraction)).Length, map.fractions.GetLength(0));
		// Setting a relation in one direction leaves the reverse direction at 0, so relations are
		// one-way.
		map.SetRelation(NPCFraction.StandartNPC, NPCFraction.Cops, -1);
		Assert.Equal(-1, map.GetRelation(NPCFraction.StandartNPC, NPCFraction.Cops));
		Assert.Equal(0, map.GetRelation(NPCFraction.Cops, NPCFraction.StandartNPC));
	}

	[Fact]
	public void J20_BossFleesAndSendsDefenders()
	{
		var player = Level();
		Put(player, 40, 186);               // 14 away, 300 from the edge of the ground
		var boss = Spawn<AIPresidentController>("Boss", 40, 200);
		EngineHost.Step(1);
		// The boss brings exactly two bodyguards. Within 3 s both target the player while the boss
		// moves more than 12 units away.
		var guards = Roots("Bodyguard").Select(t => t.GetComponent<AICharacter>()).ToArray();
		Assert.Equal(2, guards.Length);
		EngineHost.RunSeconds(3);
		Assert.All(guards, g => Assert.Same(player, g.AttackTarget));
		Assert.True(Vector3.Distance(boss.transform.position, player.position) > 12, "the boss flees");
		Assert.InRange(boss.transform.position.x, 39.5f, 40.5f);   // straight away from the player
	}

	[Fact]
	public void J21_QuestOfferedAcceptedAndPaid()
	{
		var player = Level();
		// No offer appears in the first 14 s, and one appears within the next 2 s, so the first
		// offer falls between 14 and 16 s.
		EngineHost.RunSeconds(14);
		Assert.Null(Find<GTADialogWindow>());
		Assert.True(Until(() => Find<GTADialogWindow>() != null, 2));
		var dialog = Find<GTADialogWindow>();
		Assert.Equal(new[] { "Gang war", "300", "200" }, new[] { dialog.titleText.text, dialog.goldText.text, dialog.expText.text });
		// The game is paused while the offer is open, and accepting it sets the time scale back to
		// 1.
		Assert.Equal(0, Time.timeScale);

		var quest = Accept();
		Assert.Equal("Gang war(Clone)", quest.gameObject.name);
		Assert.Equal(1, Time.timeScale);
		var enemies = UnityEngine.Object.FindObjectsOfType<kill_man>();
		Assert.Equal(3, enemies.Length);
		Assert.Single(enemies, e => e.name == "Boss(Clone)");
		// Deaths are counted through the AdsController.calls log, as a difference from the count
		// before the fight.
		int Deaths() => AdsController.calls.Count(c => c == "AddDeadCriminalsQuest");
		int deaths = Deaths();
		// The first enemy dies 2.5 s before the other two. The total of 3 then covers deaths
		// spread over time as well as deaths close together.
		enemies[0].GetComponent<CharLife>().TakeDamage(1000, player.gameObject);
		EngineHost.RunSeconds(2.5f);
		foreach (var e in enemies.Skip(1)) e.GetComponent<CharLife>().TakeDamage(1000, player.gameObject);
		Assert.True(Until(() => quest == null, 8));
		Assert.Equal(3, Deaths() - deaths);   // each death reported once
		Assert.Equal(300, AchievementsManager.CurrentGold);
		Assert.Equal(200, AchievementsManager.CurrentXP);
		Assert.Equal(1, GTAQuestSystem.GetCurrentNumberQuest());
		// The story panel hangs under the user panel and pauses the game one frame after it
		// appears. Two taps close it, save ComisShown = 1 and let time run again.
		var comix = Find<ComixScript>();
		Assert.Same(GameMenu.Instance.userPanel.transform, comix.transform.parent);
		EngineHost.Step();
		Assert.Equal(0, Time.timeScale);
		Assert.StartsWith("The gang is beaten", comix.comixText.text);
		Tap();
		Tap();
		Assert.True(comix == null);
		Assert.Equal(1, PlayerPrefs.GetInt("ComisShown"));
		Assert.Equal(1, Time.timeScale);
		// After the panel closes, the next quest in the list is offered within 6 s.
		Assert.True(Until(() => Find<GTADialogWindow>() != null, 6));
		Assert.Equal("Molotov stash", Find<GTADialogWindow>().titleText.text);
	}

	[Fact]
	public void J21_TimedOutQuestFailsAndIsOfferedAgain()
	{
		Level();
		var quest = Accept();
		quest.time = 1; // the last second of its 300
		// 1.1 s covers the last second. The quest fails, the number stays 0, no gold is paid, and
		// the same quest comes back within 16 s.
		EngineHost.RunSeconds(1.1f);
		Assert.True(quest == null);
		Assert.Equal(0, GTAQuestSystem.GetCurrentNumberQuest());
		Assert.Equal(0, AchievementsManager.CurrentGold);
		Assert.True(Until(() => Find<GTADialogWindow>() != null, 16));
		Assert.Equal("Gang war", Find<GTADialogWindow>().titleText.text);
	}

	[Fact]
	public void J21_RandomQuestsFollowTheList()
	{
		// Index 12 picks randomly from at least these two quests, so either name passes.
		PlayerPrefs.SetInt("CurQuest", 12);
		Level();
		var quest = Accept(6);
		Assert.Contains(quest.name, new[] { "Street gang", "Stop the car" });
	}

	[Fact]
	public void J22_FindItemJob()
	{
		var quest = Quest(1);
		var player = CharParameters.inst.transform;
		// The first stash gives 5 grenades and shows Stash2 but does not end the quest. Only the
		// second stash finishes it, giving 10 molotovs and 150 gold.
		Put(player, -12, -12);
		EngineHost.Step(2);
		Assert.Equal(5, CharParameters.inst.InventarGrenades);
		Assert.True(quest.transform.Find("Stash2").gameObject.activeSelf);
		Assert.True(quest != null, "not yet done");
		Put(player, -22, -28);
		Done(quest, 1);
		Assert.Equal(10, CharParameters.inst.InventarMolotov);
		Assert.Equal(150, AchievementsManager.CurrentGold);
	}

	[Fact]
	public void J22_HoldThePos()
	{
		var quest = Quest(2);
		var player = CharParameters.inst.transform;
		var text = quest.GetComponentInChildren<TextMesh>();
		// After 4 s inside the area the counter reads "5", and it is cleared once the player
		// leaves.
		Put(player, 20, 5);
		EngineHost.RunSeconds(4);
		Assert.Equal("5", text.text);
		Put(player, 0, 0);
		EngineHost.Step(2);
		Assert.Equal("", text.text);
		// Back inside, 9 s is not enough and 10.5 s is. The count starts over instead of going on
		// from the 5 left before.
		Put(player, 20, 5);
		EngineHost.RunSeconds(9);
		Assert.True(quest != null, "not yet done");
		Done(quest, 2, 1.5f);
	}

	[Fact]
	public void J22_LiveAreaJob()
	{
		var quest = Quest(3);
		// The point (30,0) does not finish the quest, while (0,45) does within 3 s.
		Put(CharParameters.inst.transform, 30, 0);
		EngineHost.Step(2);
		Assert.True(quest != null, "not yet done");
		Put(CharParameters.inst.transform, 0, 45);
		Done(quest, 3);
	}

	[Fact]
	public void J22_StopTheCarJob()
	{
		var quest = Quest(4);
		var car = Roots("TargetCar")[0];
		// The flag is set while the object is inactive, so Unity runs the component's Awake only
		// after destroyIsQuestComplete is already true.
		var wreck = Build.Go("Wreck");
		wreck.SetActive(false);
		wreck.AddComponent<TargetArrowCar>().destroyIsQuestComplete = true;
		wreck.SetActive(true);
		EngineHost.RunSeconds(1);
		Assert.True(car.GetComponent<Rigidbody>().velocity.magnitude > 1, "it drives off");
		// ParkedCar is put 6 units ahead of the target car and turned the same way to block it.
		// The player waits 5 units to the side.
		var block = Named("ParkedCar").transform;
		block.position = car.position + car.forward * 6;
		block.rotation = car.rotation;
		Put(CharParameters.inst.transform, car.position.x + 5, car.position.z);
		Done(quest, 4);
		Assert.True(wreck == null, "a car marked to go with the quest goes");
		Assert.True(Until(() => car == null, 3.5f), "the stopped car goes away");
	}

	[Fact]
	public void J22_BreakAwayFromPersecution()
	{
		var quest = Quest(5);
		var slider = Find<Slider>();
		// The chase bar runs from 0 to 60 and stands at 30 when the quest starts.
		Assert.Equal(60, slider.maxValue);
		Assert.Equal(30, slider.value, 0);
		// Reaching (0,200) gets the player away, finishes the quest and removes the bar.
		Put(CharParameters.inst.transform, 0, 200);
		Done(quest, 5);
		Assert.Null(Find<Slider>());
	}

	[Fact]
	public void J22_ListnerInventar()
	{
		var quest = Quest(6);
		// Gold is 100 right after accepting and again after the knife is bought and the quest
		// paid. Only the net balance is fixed here.
		Assert.Equal(100, AchievementsManager.CurrentGold);
		EngineHost.Step(2);
		Assert.True(quest != null, "not yet done");
		Press("MagazBtn");
		EngineHost.Step();
		Press("Buy_knife");
		Done(quest, 6);
		Assert.Equal(1, CharParameters.inst.InventarKnife);
		Assert.Equal(100, AchievementsManager.CurrentGold);
	}

	[Fact]
	public void J22_RestoreParametersTriggerWithEateryJob()
	{
		var quest = Quest(7);
		var life = CharParameters.inst.clf;
		// Losing 30 health first means the hot-dog offer has something to restore. Accepting it
		// brings health back to MaxHealth and completes the quest with 50 gold.
		life.TakeDamage(30);
		Put(life.transform, 15, -15);
		EngineHost.Step(2);
		var offer = Find<DialogWindow>();
		Assert.StartsWith("Watch a video for a free hot dog", offer.messageText.text);
		EngineHost.Click(offer.acceptButton.gameObject);
		Assert.Equal(life.MaxHealth, life.CurrentHealth);
		Done(quest, 7);
		Assert.Equal(50, AchievementsManager.CurrentGold);
	}

	[Fact]
	public void J22_StandOffersAtMostOncePer30Seconds()
	{
		// Offered at 0.1 s and declined; re-entering at 25 s is ignored, at 31 s offered again.
		var player = Level();
		bool Visit()
		{
			Put(player, 15, -15);
			EngineHost.Step(2);
			var offer = Find<DialogWindow>();
			bool offered = offer != null;
			if (offered) EngineHost.Click(offer.discardButton.gameObject);
			Put(player, 0, -5);
			EngineHost.Step(2);
			return offered;
		}
		Assert.True(Visit());
		// The quest offer that comes between 14 and 16 s pauses the game, so it must be declined
		// before time can reach 25 s.
		Assert.True(Until(() => Find<GTADialogWindow>() != null, 16));
		EngineHost.Click(Find<GTADialogWindow>().discardButton.gameObject);
		// Subtracting Time.time makes the run end at 25 s of game time, however long the earlier
		// steps took.
		EngineHost.RunSeconds(25 - Time.time);
		Assert.False(Visit());
		EngineHost.RunSeconds(6);
		Assert.True(Visit());
	}

	[Fact]
	public void J22_FlameObject()
	{
		var quest = Quest(9);
		var crate = quest.GetComponentInChildren<FlameObject>();
		// A Fire prefab placed on the crate sets it alight, and the quest completes within 3 s.
		UnityEngine.Object.Instantiate(Resources.Load<Fire>("Weapons/Fire"), crate.transform.position, Quaternion.identity);
		EngineHost.Step(1);
		Assert.True(quest != null, "not yet done");
		Done(quest, 9);
	}

	[Fact]
	public void J22_TaxiJob()
	{
		var quest = Quest(10);
		// The passenger is taken as the pedestrian nearest (8,0,-8).
		var passenger = Roots("Pedestrian").OrderBy(p => Vector3.Distance(p.position, new Vector3(8, 0, -8))).First();
		Put(CharParameters.inst.transform, -3.5f, 0);
		EngineHost.Step();
		EngineHost.Click(CarButton);
		var car = CarEnterBtn.inst.GetTargetCar();
		// Bringing the car within 1 unit makes the passenger get in and disappear. The drop-off
		// point is (-25,0,31).
		car.position = passenger.position + Vector3.right;
		EngineHost.Step(2);
		Assert.False(passenger.gameObject.activeSelf, "the passenger gets in");
		car.position = new Vector3(-25, 0, 31);
		Done(quest, 10);
		Assert.True(passenger.gameObject.activeSelf);
		// On arrival the passenger comes back 1.5 units from the car, to 3 decimal places.
		Assert.Equal(1.5f, Vector3.Distance(passenger.position, car.position), 3);
	}

	[Fact]
	public void J23_TaxiPassengerPickedUpAndPaid()
	{
		var player = Level();
		Transform Passenger(float x, float z) => Roots("Pedestrian").OrderBy(p => Vector3.Distance(p.position, new Vector3(x, 0, z))).First();
		// Exactly one pedestrian stands within 0.5 of the first pickup point when the level
		// starts.
		Assert.Single(Roots("Pedestrian"), p => Vector3.Distance(p.position, new Vector3(10, 0, -30)) < 0.5f);   // one passenger at the start
		var killed = Passenger(10, -30);
		killed.GetComponent<CharLife>().TakeDamage(1000);
		EngineHost.Step(2);
		// The TaxiMark minimap mark follows the current passenger, so reading it after the kill
		// gives the replacement.
		var passenger = Named("TaxiMark").GetComponent<MiniMapMark>().target;
		Assert.True(passenger != killed, "a killed passenger is followed by a new one");
		Assert.True(Vector3.Distance(new Vector3(10, 0, -30), passenger.position) < 0.5f);
		Assert.Same(passenger, Named("TaxiMark").GetComponent<MiniMapMark>().target);
		Put(player, -3.5f, 0);
		EngineHost.Step();
		EngineHost.Click(CarButton);
		var car = CarEnterBtn.inst.GetTargetCar();
		// At 6 units the passenger stays outside, and at 4 units it gets in. The pickup range lies
		// between the two.
		car.position = passenger.position + new Vector3(6, 0, 0);
		EngineHost.Step(2);
		Assert.True(passenger.gameObject.activeSelf, "not yet: farther than 5");
		car.position = passenger.position + new Vector3(4, 0, 0);
		EngineHost.Step(2);
		Assert.False(passenger.gameObject.activeSelf);
		// The Taxi object's second child is the drop-off marker, shown once the passenger is
		// aboard.
		Assert.True(Named("Taxi").transform.GetChild(1).gameObject.activeSelf, "the drop-off marker shows");

		// Dropping off at (-30,24) pays 100 gold and shows a notification ending in the amount.
		car.position = new Vector3(-30, 0, 24);
		EngineHost.Step(2);
		Assert.Equal(100, AchievementsManager.CurrentGold);
		Assert.True(passenger.gameObject.activeSelf);
		Assert.Equal(1.5f, Vector3.Distance(passenger.position, car.position), 3);
		Assert.EndsWith(" 100", Find<UINotification>().messageText.text);
		// The passenger is still there at 4.8 s and gone by 5.2 s. The next one waits at (30,-10).
		EngineHost.RunSeconds(4.8f);
		Assert.True(passenger != null);
		EngineHost.RunSeconds(0.4f);
		Assert.True(passenger == null, "the passenger leaves 5 s after the ride");
		Assert.True(Vector3.Distance(new Vector3(30, 0, -10), Passenger(30, -10).position) < 0.5f, "the next passenger waits at the next start");
	}

	[Fact]
	public void J23_LeavingTheCarMidRideSetsThePassengerDown()
	{
		var player = Level();
		var passenger = Roots("Pedestrian").OrderBy(p => Vector3.Distance(p.position, new Vector3(10, 0, -30))).First();
		Put(player, -3.5f, 0);
		EngineHost.Step();
		EngineHost.Click(CarButton);
		var car = CarEnterBtn.inst.GetTargetCar();
		car.position = passenger.position + new Vector3(4, 0, 0);
		EngineHost.Step(2);
		// Leaving the car away from the drop-off puts the passenger down 1.5 units from the car
		// but keeps it hidden, and pays nothing.
		car.position = new Vector3(0, 0, -20);
		EngineHost.Step();
		EngineHost.Click(CarButton);
		EngineHost.Step();
		Assert.Equal(1.5f, Vector3.Distance(passenger.position, car.position), 3);
		Assert.False(passenger.gameObject.activeSelf, "hidden while the player is on foot");
		Assert.Equal(0, AchievementsManager.CurrentGold);
		// Getting back into the same car from its side picks the hidden passenger up again.
		Put(player, -3.5f, -20);
		EngineHost.Step();
		EngineHost.Click(CarButton);
		EngineHost.Step(2);
		Assert.False(passenger.gameObject.activeSelf, "picked up again");
	}

	/// <summary>Accepts the race, drives the player's car into the start and waits out the countdown.</summary>
	protected static (BaseQuest quest, Transform car, Transform rival, Transform[] checks) Race()
	{
		// The player enters the car beside (-3.5,0), and ToStart then moves it to the start.
		var quest = Quest(11);
		Put(CharParameters.inst.transform, -3.5f, 0);
		EngineHost.Step();
		EngineHost.Click(CarButton);
		return ToStart(quest);
	}

	protected static (BaseQuest quest, Transform car, Transform rival, Transform[] checks) ToStart(BaseQuest quest)
	{
		var car = CarEnterBtn.inst.GetTargetCar();
		// The point (-79,0,-1) is inside the race start. The two frames let the countdown begin
		// and hold the car.
		car.position = new Vector3(-79, 0, -1);
		EngineHost.Step(2);
		// The checkpoints are the children of CheckPoints in hierarchy order, with the last one
		// used as the finish.
		return (quest, car, Roots("Rival")[0], quest.transform.Find("CheckPoints").Cast<Transform>().ToArray());
	}

	protected static void Through(Transform car, Transform check)
	{
		// The car sits on the checkpoint for two frames and then moves 20 units aside for two
		// more, so each pass is an entry followed by an exit.
		car.position = check.position;
		EngineHost.Step(2);
		car.position = check.position + Vector3.right * 20;
		EngineHost.Step(2);
	}

	[Fact]
	public void J24_RaceCountdownCheckpointsAndWin()
	{
		var (quest, car, rival, checks) = Race();
		var count = quest.transform.Find("RaceHUD/Countdown").GetComponent<Text>();
		// The countdown starts at "5" and reads "3" after 2.1 s. The text is empty after 5.2 s,
		// when the car stops being kinematic.
		Assert.Equal("5", count.text);
		Assert.True(car.GetComponent<Rigidbody>().isKinematic, "held at the start");
		EngineHost.RunSeconds(2.1f);
		Assert.Equal("3", count.text);
		// The first checkpoint's collider stays off until the countdown ends, and the StartRacing
		// component is removed at the start.
		Assert.False(checks[0].GetComponent<Collider>().enabled);
		EngineHost.RunSeconds(3.1f);
		Assert.Equal("", count.text);
		Assert.False(car.GetComponent<Rigidbody>().isKinematic);
		Assert.True(checks[0].GetComponent<Collider>().enabled);
		Assert.Null(quest.GetComponentInChildren<StartRacing>());
		EngineHost.RunSeconds(1);
		Assert.True(rival.GetComponent<Rigidbody>().velocity.magnitude > 5, "the rival starts");
		// At the start the player is second of two. After three checkpoints the player leads with
		// "1/2".
		Assert.Equal("2/2", quest.transform.Find("RaceHUD/Position").GetComponent<Text>().text);

		for (int i = 0; i < 3; i++) Through(car, checks[i]);
		// Only the next checkpoint's collider is enabled, so passing checkpoint 2 switches it off
		// and turns on the finish.
		Assert.False(checks[2].GetComponent<Collider>().enabled);
		Assert.True(checks[3].GetComponent<Collider>().enabled);
		EngineHost.RunSeconds(1);
		Assert.Equal("1/2", quest.transform.Find("RaceHUD/Position").GetComponent<Text>().text);
		car.position = checks[3].position;
		Done(quest, 11);
		Assert.Equal(500, AchievementsManager.CurrentGold);
	}

	[Theory]
	[InlineData(3)]
	[InlineData(1)]   // the rival finishes while the player is still two checkpoints behind
	public void J24_RivalFirstAtTheFinishWinsAndBrakes(int passed)
	{
		var (quest, car, rival, checks) = Race();
		EngineHost.RunSeconds(5.1f);
		for (int i = 0; i < passed; i++) Through(car, checks[i]);
		// A rival that reaches the finish first is given a CarStop component and slows below 1
		// within 2 s.
		rival.position = checks[3].position;
		EngineHost.Step(2);
		Assert.NotNull(rival.GetComponent<CarStop>());
		Assert.True(Until(() => rival.GetComponent<Rigidbody>().velocity.magnitude < 1, 2), "the rival brakes");
		for (int i = passed; i < 3; i++) Through(car, checks[i]);
		// The player's later finish ends the quest as a loss: the quest number stays 11 and no
		// gold is paid.
		car.position = checks[3].position + Vector3.forward;
		Assert.True(Until(() => quest == null, 1));
		Assert.Equal(11, GTAQuestSystem.GetCurrentNumberQuest());
		Assert.Equal(0, AchievementsManager.CurrentGold);
	}

	[Fact]
	public void J24_RaceTimerLosesAtZero()
	{
		var (quest, car, rival, checks) = Race();
		var timer = quest.GetComponentInChildren<RaceTimer>(true);
		// The timer is cut to 3 s before the countdown ends. One second after the start it reads
		// "00:02", and the quest is lost within 2.5 s after that.
		timer.timeInSeconds = 3;
		EngineHost.RunSeconds(5.1f);
		Assert.True(timer.text.enabled);
		EngineHost.RunSeconds(1.05f);
		Assert.Equal("00:02", timer.text.text);
		Assert.True(Until(() => quest == null, 2.5f));
		Assert.Equal(11, GTAQuestSystem.GetCurrentNumberQuest());

		// Offered again: the new race alone decides, and a win pays once.
		(quest, car, rival, checks) = ToStart(Accept(7));
		EngineHost.RunSeconds(5.1f);
		foreach (var c in checks.Take(3)) Through(car, c);
		// Only 500 gold is paid for the second race, so nothing from the failed race adds to it.
		car.position = checks[3].position;
		Done(quest, 11);
		Assert.Equal(500, AchievementsManager.CurrentGold);
	}

	[Fact]
	public void J25_HeroJobOfferedAndCompleted()
	{
		var player = Level();
		var jobs = Find<JobsGenerator>();
		var message = jobs.messageDestrEnems.GetComponent<Text>();
		EngineHost.RunSeconds(10);
		// After 10 s the job progress bar is 0.95 full, to 2 decimal places.
		Assert.Equal(0.95f, jobs.progress.fillAmount, 2);
		Assert.True(Until(() => Find<GTADialogWindow>() != null, 10));   // the quest offer pauses the game: declined
		EngineHost.Click(Find<GTADialogWindow>().discardButton.gameObject);
		var done = new System.Collections.Generic.List<string>();
		while (done.Distinct().Count() < 2)   // a gangster killed and a car stopped, each as the job comes
		{
			Assert.True(Until(() => message.gameObject.activeSelf, 60), "a job is offered");
			EngineHost.Step();
			// Exactly one job component is enabled at a time. The message text tells which kind of
			// job it is.
			var job = UnityEngine.Object.FindObjectsOfType<CompleteJobByDeathOrStop>().Single(j => j.enabled).transform;
			Assert.Contains(job.name, new[] { "JobGangster(Clone)", "JobCar(Clone)" });
			// Any other message means the car job, which is stopped the same way as in
			// J22_StopTheCarJob.
			if (message.text == "Destroy Enemie") job.GetComponent<CharLife>().TakeDamage(1000, player.gameObject);
			else
			{
				var block = Named("ParkedCar").transform;
				block.position = job.position + job.forward * 6;
				block.rotation = job.rotation;
				Put(player, job.position.x + 5, job.position.z);
			}
			Assert.True(Until(() => !message.gameObject.activeSelf, 3), message.text + " is done");
			done.Add(message.text);
			// The rating counts each finished job, including repeats of the same kind.
			Assert.Equal(done.Count.ToString(), jobs.ratingText.text);
			jobs.Set("timer", 50f);   // the 50 s between jobs are over
		}
		// The rating text turns green once the rating is positive. The saved SuperManRating equals
		// the number of jobs done.
		Assert.Equal(new Color(0, 1, 0, 1), jobs.ratingText.color);
		Assert.Equal(done.Count, PlayerPrefs.GetInt("SuperManRating"));
	}

	[Fact]
	public void J25_TimeOutLowersRatingAndPromoHalvesIt()
	{
		PlayerPrefs.SetInt("SuperManRating", -2);
		Level();
		var jobs = Find<JobsGenerator>();
		Assert.Equal("-2", jobs.ratingText.text);
		// A negative saved rating is shown in red.
		Assert.Equal(new Color(1, 0, 0, 1), jobs.ratingText.color);
		jobs.Set("timeForJobCur", 0.01f); // the last moment of the job's 200 s
		EngineHost.Step(2);
		// Running out of time costs one point, hides the job message and removes the job objects.
		Assert.Equal("-3", jobs.ratingText.text);
		Assert.False(jobs.messageDestrEnems.gameObject.activeSelf);
		Assert.Empty(Roots("JobCar").Concat(Roots("JobGangster")));
		Press("PromoLook");
		// The promo takes -3 to -1, which matches integer halving that truncates toward zero.
		Assert.Equal("-1", jobs.ratingText.text);
		Assert.Equal(-1, PlayerPrefs.GetInt("SuperManRating"));
	}

	[Fact]
	public void J25_ClearPlayerPrefsStartsOver()
	{
		PlayerPrefs.SetInt("CurQuest", 3);
		Level();
		// ClearProgress deletes the saved quest index and loads the BeforeMenu scene.
		Press("ClearProgress");
		EngineHost.Step();
		Assert.False(PlayerPrefs.HasKey("CurQuest"));
		Assert.Equal("BeforeMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	/// <summary>Walks into the casino, says yes and gives the barrels' middle row once they stand.</summary>
	protected static Transform[] Casino()
	{
		// Two placements one frame apart take the player to the casino entrance, where an offer
		// opens and is accepted.
		Put(CharParameters.inst.transform, -20, -20);
		EngineHost.Step();
		Put(CharParameters.inst.transform, -20, -10);
		EngineHost.Step(2);
		EngineHost.Click(Find<DialogWindow>().acceptButton.gameObject);
		EngineHost.Step(2);
		// GetChild(2) of each of the five barrels is the element read as that barrel's middle-row
		// symbol.
		return Enumerable.Range(0, 5).Select(b => Named("CasinoPanel").transform.Find("Barrel" + b).GetChild(2)).ToArray();
	}

	[Fact]
	public void J26_CasinoBetPlayBonusAndClose()
	{
		PlayerPrefs.SetInt("Money", 1000);
		Level();
		Casino();
		var ui = Find<CasinoUI>();
		Assert.Equal("1000", ui.moneyText.text);
		Assert.Equal(0, Time.timeScale);
		// One plus gives 125 and two minuses give 75. The bet therefore starts at 100 and moves in
		// steps of 25.
		Press("PlusButton");
		Assert.Equal("125", ui.rateText.text);
		Press("MinusButton");
		Press("MinusButton");
		Assert.Equal("75", ui.rateText.text);
		// The bet is taken at once, leaving 1000 - 75 = 925 and showing "-75".
		Press("PlayButton");
		Assert.Equal(925, AchievementsManager.CurrentGold);
		Assert.Equal("-75", ui.wonText.text);
		Press("PlayButton");
		Assert.Equal(925, AchievementsManager.CurrentGold); // no second bet while the barrels spin
		EngineHost.RunSeconds(8);
		// The middle row is made of the elements resting at local height 0 once the barrels stop.
		var row = UnityEngine.Object.FindObjectsOfType<BarrelElement>().Where(e => e.transform.localPosition.y == 0).Select(e => e.name).ToArray();
		Assert.Equal(5, row.Length);
		// For each group of equal symbols with the 75 bet: two pay 75 + 37 (1.5 times the bet,
		// rounded down), three pay 150 (2×), four pay 375 (5×) and five pay 1500 (20×). A single
		// symbol pays nothing.
		int won = row.GroupBy(n => n).Sum(g => g.Count() switch { 2 => 75 + 37, 3 => 150, 4 => 375, 5 => 1500, _ => 0 });
		Assert.Equal(925 + won, AchievementsManager.CurrentGold);

		Press("BonusButton");
		// The bonus adds 500 once, and a second press adds nothing.
		Assert.Equal(1425 + won, AchievementsManager.CurrentGold);
		Press("BonusButton");
		Assert.Equal(1425 + won, AchievementsManager.CurrentGold);
		Press("CloseButton");
		Assert.False(Named("CityHUD").transform.Find("CasinoPanel").gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData("1,2,3,4,5", 0)]
	[InlineData("1,1,2,3,4", 150)]   // a pair: the bet and a half
	[InlineData("1,1,2,2,3", 300)]   // each group pays
	[InlineData("4,1,4,2,4", 200)]
	[InlineData("3,3,3,3,1", 500)]
	[InlineData("5,5,5,5,5", 2000)]
	public void J26_CentreRowPays(string symbols, int win)
	{
		PlayerPrefs.SetInt("Money", 1000);
		Level();
		var row = Casino();
		var names = symbols.Split(',');
		for (int i = 0; i < 5; i++) row[i].name = names[i];
		// The five symbols are named by hand, and CheckElements pays on them. A bet of 100 gives
		// the listed wins.
		CasinoController.Instance.CheckElements(0);
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(1000 + win, AchievementsManager.CurrentGold);
		// Each win opens an offer to double it, and accepting every offer adds the same win again.
		foreach (var offer in UnityEngine.Object.FindObjectsOfType<DialogWindow>()) EngineHost.Click(offer.acceptButton.gameObject);
		Assert.Equal(1000 + 2 * win, AchievementsManager.CurrentGold);
	}

	[Fact]
	public void J22_CasinoQuestWonOrLeft()
	{
		PlayerPrefs.SetInt("Money", 1000);
		var quest = Quest(8);
		Casino();
		// Closing the casino during the quest fails it, so the saved number stays 8.
		Press("CloseButton");
		Assert.True(Until(() => quest == null, 1), "leaving the casino fails the quest");
		Assert.Equal(8, GTAQuestSystem.GetCurrentNumberQuest());

		quest = Accept(7);
		int results = 0;
		Action<bool> count = r => results++;
		// The handler counts completions. The finally block removes it so the static event keeps
		// no handler after this test.
		GTAQuestSystem.OnQuestCompleted += count;
		try
		{
			var row = Casino();
			// Every element in each barrel is renamed to that barrel's symbol, so any middle row
			// reads 1,1,2,2,3.
			for (int b = 0; b < 5; b++) foreach (Transform e in row[b].parent) e.name = "11223"[b].ToString();
			Press("PlayButton");   // two pairs: two wins in one spin complete the quest once
			Done(quest, 8, 8);
			Press("CloseButton");
			EngineHost.Step();
			Assert.Equal(1, results);
		}
		finally { GTAQuestSystem.OnQuestCompleted -= count; }
	}
}
