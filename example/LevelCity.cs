// Level1, the city's part: cars and traffic, pedestrians, the quests with their goals, the taxi, the race, the casino and the hero jobs, with their HUD.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Quest.Racing;

public static partial class Scenes
{
	/// <summary>
	/// Holds the prefab holder from one LevelCity call to the next. The holder is marked
	/// DontDestroyOnLoad at the end of the method, so scene loads don't remove it, and the next
	/// call must destroy it itself before building a new one.
	/// </summary>
	static GameObject s_Prefabs;

	static void LevelCity()
	{
		// Puts the object on the ground plane (y = 0) at x, z, turned by yaw degrees about the
		// vertical axis, and returns it so calls can chain. Position and rotation are world
		// values, set after Build.Go has parented the object.
		GameObject Place(GameObject go, float x, float z, float yaw = 0)
		{
			go.transform.position = new Vector3(x, 0, z);
			go.transform.rotation = Quaternion.Euler(0, yaw, 0);
			return go;
		}
		// A spawn point a little above the ground, which the spawners drop their objects from.
		GameObject Point(Transform parent, float x, float z, float yaw = 0)
		{
			var go = Place(Build.Go("SpawnPoint", parent), x, z, yaw);
			// Raises the point one unit, so Point(parent, 15, -5) ends at (15, 1, -5).
			go.transform.position += Vector3.up;
			return go;
		}
		GameObject Zone(string name, Transform parent, float x, float z, float size)
		{
			var go = Place(Build.Go(name, parent), x, z);
			// The box rests on the ground: its centre sits one unit up and it is two units tall,
			// so size 4 gives a 4 x 2 x 4 trigger spanning y 0 to 2. Most of these names are
			// properties, not fields, so Build.Set reaches them through its property fallback.
			go.Add<BoxCollider>(("isTrigger", true), ("center", new Vector3(0, 1, 0)), ("size", new Vector3(size, 2, size)));
			return go;
		}
		// A car: body and box, the controller (driven by the player's input only when it may be controlled, else by its AI), its life.
		GameObject Car(string name, Transform parent, float x, float z, float yaw, bool ai)
		{
			var car = Place(Build.Go(name, parent), x, z, yaw);
			// Freezing Y position and all rotation keeps the body on the ground plane and upright,
			// whatever it hits.
			car.Add<Rigidbody>(("mass", 1500f), ("constraints", RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation));
			car.Add<BoxCollider>(("center", new Vector3(0, 0.8f, 0)), ("size", new Vector3(2, 1.4f, 4.4f)));
			// The one ai flag sets both values. The non-AI prefabs (Sedan, Van, TargetCar) start
			// with control off and the engine stopped, and AI cars start with both on. The speed
			// cap of 80 applies to every car built here.
			car.Add<RCC_CarControllerV3>(("canControl", ai), ("runEngineAtAwake", ai), ("maxspeed", 80f));
			car.Add<CarLife>(("maxHealth", 1000f));
			// Only AI cars get the AI controller, whose own limit of 40 is half the controller's
			// maxspeed.
			if (ai) car.Add<RCC_AICarController>(("limitSpeed", true), ("maximumSpeed", 40f));
			return car;
		}
		GameObject ParkedCar(string name, Transform parent, float x, float z, float yaw)
		{
			var car = Place(Build.Go(name, parent), x, z, yaw);
			// A kinematic body with no car controller: physics leaves a parked car where it is
			// placed.
			car.Add<Rigidbody>(("mass", 1500f), ("isKinematic", true));
			car.Add<BoxCollider>(("center", new Vector3(0, 0.8f, 0)), ("size", new Vector3(2, 1.4f, 4.4f)));
			car.AddComponent<StayCar>();
			car.Add<CarLife>(("maxHealth", 1000f));
			return car;
		}
		// Loads by path under a Resources folder, so the asset must exist at Npc/<name> there.
		Transform Npc(string name) => Resources.Load<Transform>("Npc/" + name);

		// The HUD of the city: casino, hero jobs, and the minimap marks the taxi and the quest goals use.
		var hud = Build.Canvas("CityHUD").transform;
		// Reuses the parent of any active MiniMapMark already in the scene. Otherwise it makes a
		// holder named CityMarks on the city HUD, and that name is how LevelExtras finds it and
		// moves it into the minimap frame.
		var marks = Object.FindObjectOfType<MiniMapMark>()?.transform.parent ?? Build.Ui("CityMarks", hud).transform;
		MiniMapMark Mark(string name) => Build.Image(name, marks).gameObject.AddComponent<MiniMapMark>();
		var taxiMark = Mark("TaxiMark");
		// Eight more marks, Mark0 to Mark7, are made beside the taxi's. No variable keeps them, so
		// they can only be reached through the holder.
		for (int i = 0; i < 8; i++) Mark("Mark" + i);

		// Prefabs the scene refers to, under an inactive holder kept out of the scene (as assets are): only their copies live.
		// Each load builds them anew for its own scene; the last load's holder goes.
		if (s_Prefabs) Object.Destroy(s_Prefabs);
		// The new holder is both stored for the next call and used here. It stays active until the
		// end of the method, so the components added under it run their Awake and OnEnable as they
		// are added.
		var prefabs = (s_Prefabs = Build.Go("Prefabs")).transform;
		// All prefabs sit at the origin under the holder, where they are copied from rather than
		// used.
		var drivable = new[] { Car("Sedan", prefabs, 0, 0, 0, false).transform, Car("Van", prefabs, 0, 0, 0, false).transform };
		var parked = new[] { ParkedCar("ParkedSedan", prefabs, 0, 0, 0).transform, ParkedCar("ParkedVan", prefabs, 0, 0, 0).transform };
		// The only AI prefab the traffic generator spawns.
		var trafficCar = Car("TrafficCar", prefabs, 0, 0, 0, true).transform;
		var targetCar = Car("TargetCar", prefabs, 0, 0, 0, false);
		// Kept as a GameObject because the Stop the car quest refers to this prefab's transform.
		targetCar.AddComponent<TargetArrowCar>();

		// Traffic: a loop of waypoints, AI cars spawned near the camera, parked cars that are swapped for drivable ones when entered.
		var traffic = Build.Go("Traffic", null, typeof(TrafficEventMaster));
		// The drivable prefabs, which parked cars are swapped for.
		traffic.Add<SwitchCar>(("stayPrefabsCars", drivable));
		// The corners of a 80 x 50 rectangle, x -40 to 40 and z 40 to 90, listed in driving order.
		var loop = new[] { (-40, 40), (0, 40), (40, 40), (40, 90), (0, 90), (-40, 90) };
		var points = new CarWayPoint[loop.Length];
		var ways = Build.Go("CarWayPoints").transform;
		for (int i = 0; i < loop.Length; i++) points[i] = Place(Build.Go("Waypoint" + i, ways), loop[i].Item1, loop[i].Item2).AddComponent<CarWayPoint>();
		// Each waypoint links to the next. The modulo closes the loop: for i = 5, (5 + 1) % 6 = 0,
		// so Waypoint5 leads back to Waypoint0.
		for (int i = 0; i < loop.Length; i++) points[i].list_otm.Add(points[(i + 1) % loop.Length]);
		var generator = Build.Go("TrafficGenerator").Add<Generator>(("prefabs", new[] { trafficCar }), ("limit", 2), ("enableOnStart", true));
		// Each spawn point sits mid-edge on the loop and faces the way the loop runs there. For
		// example, (-20, 40) with yaw 90 faces +x, from (-40, 40) toward (0, 40), and (20, 90)
		// with yaw 270 faces -x along the top edge.
		foreach (var (x, z, yaw) in new[] { (-20, 40, 90), (40, 65, 0), (20, 90, 270), (-40, 65, 180) }) Point(generator.transform, x, z, yaw);
		var empty = Build.Go("EmptyCarsGenerator").Add<EmptyCarsGenerator>(("prefabs", parked), ("limit", 2), ("enableOnStart", true));
		// Four spawn points along z = -25, south of the start area.
		foreach (var x in new[] { -30, 20, 30, 40 }) Point(empty.transform, x, -25);
		ParkedCar("ParkedCar", null, 5, 0, 0);
		// One parked and one drivable car are placed straight in the scene, either side of the
		// origin and five units from the player's start at (0, 0, -5).
		Car("SportCar", null, -5, 0, 0, false);

		// Pedestrians: from NpcAsset around the camera, and the old spawner's hooligans at its marks.
		var foot = Build.Go("FootPassangersGenerator").Add<FootPassangersGenerator>(("limit", 3), ("spawnDistance", 60f), ("enableOnStart", true));
		// Six points within about 30 units of the origin, inside the generator's 60-unit spawn
		// distance from a camera near the start.
		foreach (var (x, z) in new[] { (15, -5), (-15, -5), (0, -12), (-12, 20), (18, 22), (0, 28) }) Point(foot.transform, x, z);
		var walkers = Build.Go("Peshehodes").Add<Peshehodes>(("chars_prefs", new[] { Npc("Hooligan") }));
		// Each of the three hooligan spawn points carries a Peshehod_mark.
		foreach (var (x, z) in new[] { (0, -35), (35, -10), (-35, -10) }) Point(walkers.transform, x, z).AddComponent<Peshehod_mark>();

		// The casino: the trigger asks, the controller opens the panel with five barrels of five symbols.
		Zone("Casino", null, -20, -10, 4).AddComponent<CasinoTrigger>();
		var casinoPanel = Build.Image("CasinoPanel", hud).gameObject;
		// Rates start at 100 and stay between 25 and 500. The panel is passed as its
		// RectTransform.
		var casino = Build.Go("CasinoController").Add<CasinoController>(("casinoPanel", casinoPanel.GetComponent<RectTransform>()), ("startRate", 100), ("minRate", 25), ("maxRate", 500));
		for (int b = 0; b < 5; b++)
		{
			var barrel = Build.Ui("Barrel" + b, casinoPanel.transform).Add<Barrel>(("cellSize", 100f));
			// Symbol names shift by one per barrel: barrel 0 gets 1,2,3,4,5, and barrel 1 gets
			// 2,3,4,5,1. So each barrel holds each of the five symbols exactly once, in a
			// different order.
			for (int e = 0; e < 5; e++) Build.Image(((b + e) % 5 + 1).ToString(), barrel.transform).gameObject.AddComponent<BarrelElement>();
		}
		var play = Build.Button("PlayButton", casinoPanel.transform);
		var casinoUi = casinoPanel.Add<CasinoUI>(("playButton", play), ("rateText", Build.Text("Rate", casinoPanel.transform, "100")),
			("moneyText", Build.Text("Money", casinoPanel.transform)), ("wonText", Build.Text("Won", casinoPanel.transform)));
		// The Play, Plus, Minus and Close buttons call the UI script, and only the bonus button
		// calls the controller directly.
		play.onClick.AddListener(casinoUi.PlayButton_OnClick);
		Build.Button("PlusButton", casinoPanel.transform).onClick.AddListener(casinoUi.PlusButton_OnClick);
		Build.Button("MinusButton", casinoPanel.transform).onClick.AddListener(casinoUi.MinusButton_OnClick);
		Build.Button("CloseButton", casinoPanel.transform).onClick.AddListener(casinoUi.CloseButton_OnClick);
		Build.Button("BonusButton", casinoPanel.transform).onClick.AddListener(casino.GetBonus);
		// Hidden after all its children and listeners exist, so it opens fully built.
		casinoPanel.SetActive(false);

		// Stands that offer a rewarded video for health or stamina.
		Zone("HotDogStand", null, 15, -15, 3).Add<RestoreParametersTrigger>(("_restoreHealth", true), ("_message", "HotDogOffer"));
		Zone("IceCreamStand", null, -15, 15, 3).Add<RestoreParametersTrigger>(("_restoreStamina", true), ("_message", "IceCreamOffer"));

		// The profile window that the taxi's pay notification opens.
		var profile = Build.Image("ProfileWindow", hud).gameObject;
		hud.gameObject.Add<AchievementsUI>(("profileWindow", profile), ("levelText", Build.Text("Level", profile.transform)), ("xpText", Build.Text("Xp", profile.transform)),
			("goldText", Build.Text("Gold", profile.transform)), ("closeButton", Build.Button("CloseButton", profile.transform)));
		// Hidden until opened. Its fields were set while it was still active.
		profile.SetActive(false);

		// The endless taxi job with its pickup and drop-off markers.
		TaxiPermanently.DataPositions Ride(Transform parent, int sx, int sz, int ex, int ez) => new TaxiPermanently.DataPositions
			{ startPosition = Place(Build.Go("TaxiStart", parent), sx, sz), endPosition = Place(Build.Go("TaxiEnd", parent), ex, ez) };
		var taxi = Build.Go("Taxi").transform;
		taxi.gameObject.Add<TaxiPermanently>(("taxiMiniMapMark", taxiMark), ("positions", new[] { Ride(taxi, 10, -30, -30, 20), Ride(taxi, 30, -10, -10, -40) }));

		// The quests: each a BaseQuest whose goal component completes (or fails) it.
		BaseQuest Quest(string title, BaseQuest.QuestType type, int gold, int xp, float time = 300) =>
			Build.Go(title, prefabs).Add<BaseQuest>(("name", title), ("descr", title + ": " + type), ("ending_text", "Well done"), ("questType", type), ("gold", gold), ("xp", xp), ("time", time));
		var comix = Build.Ui("QuestComix", prefabs);
		comix.Add<ComixScript>(("back", Build.Image("Back", comix.transform).gameObject), ("comixImage", Build.Image("Picture", comix.transform)),
			("comixText", Build.Text("Text", comix.transform)), ("comixSprites", new Sprite[2]), ("comixTexts", new[] { "comix_quest_1", "comix_quest_2" }));

		// Set returns its target as the same type, so the two calls chain and gang stays a
		// BaseQuest.
		var gang = Quest("Gang war", BaseQuest.QuestType.kill_man, 300, 200).Set("_startDelayTime", 15f).Set("endingComix", comix.transform);
		var gangJob = Place(Build.Go("Gang", gang.transform), 0, -30);
		gangJob.AddComponent<IndicateObjOnMap>();
		// Two random criminals and one boss, the boss keyed as "Boss".
		gangJob.Add<KillEnemiesJob>(("enemies", new List<EnemyItem> { new EnemyItem { npcType = NpcTypes.NpcType.criminals, count = 2, isRandom = true },
			new EnemyItem { npcType = NpcTypes.NpcType.bosses, count = 1, keyName = "Boss" } }));

		// Stash2 is built first so Stash1 can name it as next_obj. Stash2 starts inactive, after
		// its components are added.
		var stash = Quest("Molotov stash", BaseQuest.QuestType.find_item, 150, 100);
		var stash2 = Place(Build.Go("Stash2", stash.transform), -22, -28);
		stash2.Add<SphereCollider>(("isTrigger", true), ("radius", 1.5f));
		stash2.Add<FindItemJob>(("typeItem", FindItemJob.TYPE_ITEM.MOLOTOV), ("itemCount", 10));
		stash2.AddComponent<IndicateObjOnMap>();
		var stash1 = Place(Build.Go("Stash1", stash.transform), -12, -12);
		stash1.Add<SphereCollider>(("isTrigger", true), ("radius", 1.5f));
		stash1.Add<FindItemJob>(("typeItem", FindItemJob.TYPE_ITEM.GRENADES), ("itemCount", 5), ("next_obj", stash2));
		stash1.AddComponent<IndicateObjOnMap>();
		stash2.SetActive(false);

		var hold = Quest("Hold the corner", BaseQuest.QuestType.hold_position, 150, 100);
		var holdZone = Zone("Zone", hold.transform, 20, 5, 4);
		// A TextMesh child for the countdown, passed to HoldThePos as the GameObject.
		var countdown = Build.Go("Countdown", holdZone.transform, typeof(TextMesh));
		holdZone.Add<HoldThePos>(("time", 10f), ("_meshText", countdown));
		holdZone.AddComponent<IndicateObjOnMap>();

		var area = Quest("Leave the area", BaseQuest.QuestType.escape, 100, 50);
		// The collider is added first, and its gameObject then takes the job, so both sit on Area.
		Build.Go("Area", area.transform).Add<SphereCollider>(("isTrigger", true), ("radius", 40f)).gameObject.Add<LiveAreaJob>(("startCenterInPlayerPos", true));

		var stop = Quest("Stop the car", BaseQuest.QuestType.stop_car, 200, 100);
		stop.gameObject.Add<StopTheCarJob>(("car", targetCar.transform));

		var chase = Quest("Break away", BaseQuest.QuestType.escape, 200, 100);
		var escape = Build.Canvas("EscapeDialog", prefabs).transform;
		Build.Ui("Distance", escape, typeof(Slider));
		// The chaser is built as an AI car 200 units south, under the quest. Its dialog is the
		// EscapeDialog canvas, which holds a Slider named Distance.
		Car("Chaser", chase.transform, 0, -200, 0, true).Add<BreakAwayFromPersecution>(("dialogWindow", escape), ("distanceToEscape", 60f), ("offset", new Vector3(0, 0, 30)));

		var gun = Quest("New gun", BaseQuest.QuestType.buy_item, 100, 50);
		gun.gameObject.AddComponent<ListnerInventar>();
		var eat = Quest("Hot dog", BaseQuest.QuestType.goto_eatery, 50, 50);
		eat.gameObject.AddComponent<EateryJob>();
		// This marker is at the hot dog stand's position.
		Place(Build.Go("Eatery", eat.transform), 15, -15).AddComponent<IndicateObjOnMap>();
		var spin = Quest("Lucky spin", BaseQuest.QuestType.custom, 100, 50);
		spin.gameObject.Add<CasinoQuest>(("wonCount", 1));
		var burn = Quest("Burn the crate", BaseQuest.QuestType.burn, 150, 100);
		var crate = Place(Build.Go("Crate", burn.transform), -8, 12);
		crate.Add<BoxCollider>(("center", new Vector3(0, 0.5f, 0)));
		// The crate has a box collider but no body.
		crate.Add<FlameObject>(("health", 30f), ("maxFireResistance", 10f));
		crate.AddComponent<IndicateObjOnMap>();

		var taxiQuest = Quest("Taxi driver", BaseQuest.QuestType.taxi, 200, 100);
		TaxiJob.DataPositions Fare(int sx, int sz, int ex, int ez) => new TaxiJob.DataPositions
			{ startPosition = Place(Build.Go("Start", taxiQuest.transform), sx, sz), endPosition = Place(Build.Go("End", taxiQuest.transform), ex, ez) };
		// One fare, from (8, -8) to (-25, 30), with its markers under the quest.
		taxiQuest.gameObject.Add<TaxiJob>(("positions", new[] { Fare(8, -8, -25, 30) }));

		// The race: a start trigger with the countdown, checkpoints (the last is the finish) that the rival's AI follows, a timer.
		var race = Quest("Street race", BaseQuest.QuestType.racing, 500, 300);
		var raceHud = Build.Canvas("RaceHUD", race.transform).transform;
		var timer = Build.Text("Timer", raceHud).gameObject.Add<RaceTimer>(("timeInSeconds", 90f));
		var countText = Build.Text("Countdown", raceHud);
		// The chained assignment hides both texts, the timer's and the countdown's.
		timer.GetComponent<Text>().enabled = countText.enabled = false;
		var checks = Build.Go("CheckPoints", race.transform).transform;
		var cps = new List<GetCheckPoint>();
		for (int i = 0; i < 4; i++)
		{
			// Checkpoints line up along x = -80 at z 40, 80, 120 and 160 for i = 0 to 3.
			var cp = Place(Build.Go("CheckPoint" + i, checks), -80, 40 + 40 * i);
			// The trigger, renderer and map indicator all start disabled. enabled is a collider
			// property, so Set reaches it through its property fallback.
			cp.Add<SphereCollider>(("isTrigger", true), ("radius", 6f), ("enabled", false));
			cp.AddComponent<MeshRenderer>().enabled = false;
			cp.AddComponent<IndicateObjOnMap>().enabled = false;
			cps.Add(cp.AddComponent<GetCheckPoint>());
			cp.AddComponent<CarWayPoint>();
		}
		// Links the checkpoints' waypoints into a loop, so CheckPoint3 leads back to CheckPoint0.
		for (int i = 0; i < cps.Count; i++) cps[i].GetComponent<CarWayPoint>().list_otm.Add(cps[(i + 1) % cps.Count].GetComponent<CarWayPoint>());
		var start = Zone("RaceStart", race.transform, -80, 0, 6);
		start.AddComponent<MeshRenderer>();
		start.AddComponent<IndicateObjOnMap>();
		start.Add<StartRacing>(("textTime", countText), ("textTimePosition", Build.Ui("CountdownPlace", raceHud).transform), ("textTimeScale", new Vector3(0.5f, 0.5f, 1)),
			("audioSource", start.AddComponent<AudioSource>()), ("firstGetCheckPoint", cps[0])).enabled = false;
		var rival = Car("Rival", race.transform, -84, 0, 0, true);
		// The rival is held kinematic with the engine off and aims at the first checkpoint, four
		// units beside the start zone.
		rival.GetComponent<Rigidbody>().isKinematic = true;
		rival.GetComponent<RCC_CarControllerV3>().runEngineAtAwake = false;
		rival.GetComponent<RCC_AICarController>().target = cps[0].transform;
		rival.AddComponent<CarRacing>();
		race.gameObject.Add<RaceGame>(("goCheckPoints", checks.gameObject), ("audioSource", race.gameObject.AddComponent<AudioSource>()), ("carsInRace", new[] { rival }),
			("_positionText", Build.Text("Position", raceHud)));

		var street = Quest("Street gang", BaseQuest.QuestType.kill_man, 100, 50);
		Place(Build.Go("Gang", street.transform), 25, 30).Add<KillEnemiesJob>(("enemies", new List<EnemyItem> { new EnemyItem { npcType = NpcTypes.NpcType.criminals, count = 2, isRandom = true } }));

		// Twelve quests in the main list. Stop the car is also in the random list, beside Street
		// gang.
		Build.Go("QuestSystem").Add<GTAQuestSystem>(("quests", new[] { gang, stash, hold, area, stop, chase, gun, eat, spin, burn, taxiQuest, race }),
			("randomQuests", new[] { street, stop }));

		// Hero jobs: a gangster to deal with or a car to stop, at the job points, with the rating they earn.
		var jobUi = Build.Ui("HeroJobs", hud).transform;
		var message = Build.Text("JobMessage", jobUi);
		var problem = Build.Ui("RatingProblem", jobUi);
		var jobs = Build.Go("JobsGenerator").Add<JobsGenerator>(("messageDestrEnems", message.transform), ("messageRatingProblem", problem.transform),
			("progress", Build.Image("JobProgress", jobUi)), ("ratingText", Build.Text("Rating", jobUi)), ("imageRat", Build.Image("RatingIcon", jobUi)),
			("prefs", new[] { Npc("JobGangster"), Car("JobCar", prefabs, 0, 0, 0, true).AddComponent<CompleteJobByDeathOrStop>().transform }));
		// Three job points, placed as children of the generator.
		foreach (var (x, z) in new[] { (50, -50), (-50, -50), (60, 0) }) Place(Build.Go("JobPoint", jobs.transform), x, z);
		Build.Button("PromoLook", jobUi).onClick.AddListener(jobs.PromoLook);
		Build.Button("ClearProgress", jobUi).onClick.AddListener(jobs.ClearPlayerPrefs);
		message.gameObject.SetActive(false);
		// Both messages start hidden. Their objects were built active so the generator could be
		// given their transforms first.
		problem.gameObject.SetActive(false);

		// Deactivating the holder hides every prefab under it at once. DontDestroyOnLoad needs a
		// root object, which the holder is because it was created with no parent.
		prefabs.gameObject.SetActive(false);
		Object.DontDestroyOnLoad(prefabs);
	}
}
