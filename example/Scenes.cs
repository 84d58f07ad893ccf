/*
 * Builds each scene's objects in code and registers those builders with Host. Menu builds the two
 * level screens, the upgrade screen and their managers. Race, used for both levels, builds the
 * ground, waypoints, level control, HUD, player, opponents and props. Track geometry comes from
 * TrackPoint, ChordPoint and TrackHeading, so a prop's place on the lap is set by a fractional
 * waypoint index k. The small factories at the end (Make, Box, Prop, Clips, Sound and the UI
 * builders) parent, size and give blank art to objects, and components are wired together by field
 * assignment just after they are added.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's scenes, built in code as a scene file would build them: scene 0 the menu, then
/// "Level 1" and "Level 2", each a lap of eight waypoints on a circle. Art is blank: empty
/// renderers and clips with only a length.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Waypoint k sits k * 45 degrees around the circle, and the lap is eight straight chords
	/// between them.
	/// </summary>
	public const int Waypoints = 8;
	/// <summary>
	/// With 8 waypoints each chord is 2 * 150 * sin(22.5°), about 114.8 units long.
	/// </summary>
	public const float TrackRadius = 150f;
	/// <summary>
	/// Register names this layer through Host.layers, and the pedestrian is the only object put on
	/// it.
	/// </summary>
	public const int PedestrianLayer = 8;

	public static void Register() {
		Host.layers[PedestrianLayer] = "Pedestrian";
		Host.AddScene("Menu", Menu);
		// Both level names map to the same Race builder, so Level 1 and Level 2 are built
		// identically.
		Host.AddScene("Level 1", Race);
		Host.AddScene("Level 2", Race);
	}

	// Track point k (k may be fractional), clockwise from (0, 0, TrackRadius), and its heading.
	public static Vector3 TrackPoint(float k) {
		// a is in radians: k = 2 gives π/2 and the point (150, 1, 0). Every track point has y = 1.
		double a = k * 2 * Math.PI / Waypoints;
		return new Vector3((float)Math.Sin(a) * TrackRadius, 1f, (float)Math.Cos(a) * TrackRadius);
	}

	// A point on the straight between waypoints floor(k) and floor(k) + 1, where the bikes ride.
	public static Vector3 ChordPoint(float k) {
		// k - start lies in [0, 1), and floor keeps negative k working: k = -0.3 uses waypoints -1
		// and 0. For k = 4.5 the result is the midpoint of (0, 1, -150) and (-106.1, 1, -106.1),
		// about (-53.0, 1, -128.0).
		float start = (float)Math.Floor(k);
		return Vector3.Lerp(TrackPoint(start), TrackPoint(start + 1), k - start);
	}

	public static Quaternion TrackHeading(float k) {
		// The heading is a finite difference 0.01 waypoint ahead on the circle, so it follows the
		// circle's tangent, not the chord. Both points have y = 1, so the rotation stays level; at
		// k = 0 it faces about +x.
		return Quaternion.LookRotation(TrackPoint(k + 0.01f) - TrackPoint(k));
	}

	public static void Menu() {
		GameObject cam = UICamera("Menu Camera");
		// Tagged so that it is this scene's main camera.
		cam.tag = "MainCamera";
		GameObject screens = Make("Screens", cam.transform, new Vector3(0, 0, 10));

		GameObject[] levelScreens = new GameObject[2];
		for( int level = 1; level <= levelScreens.Length; level++ ) {
			// Screens are named "Level 1 Screen" and "Level 2 Screen", which Program looks up by
			// name.
			GameObject screen = levelScreens[level - 1] = Make("Level " + level + " Screen", screens.transform, Vector3.zero);
			Make("Best Score", screen.transform, new Vector3(0, 200, 0)).AddComponent<LevelScoreLabel>();
			GameObject play = Button("Play Button", screen.transform, new Vector3(0, -200, 0));
			play.AddComponent<LoadSelectedLevel>().enabled = false;
			play.AddComponent<HideAdsOnClick>();
			// Only the first level screen starts active.
			screen.SetActive(level == 1);
		}
		LevelManager levelManager = Make("Level Manager", null, Vector3.zero).AddComponent<LevelManager>();
		levelManager.levelScreens = levelScreens;
		// totalLevels follows the array length, so another level needs only a larger array here.
		levelManager.totalLevels = levelScreens.Length;

		GameObject bucks = Make("Global Bonus Bucks", screens.transform, new Vector3(500, 300, 0));
		bucks.AddComponent<BonusBucksLabel>();
		GameObject unlock = Button("Unlock Button", cam.transform, new Vector3(-500, 300, 10));
		unlock.AddComponent<hideIfUnlocked>();
		unlock.AddComponent<DisableOnAmazon>();
		GameObject bikes = Make("Bikes Fighting", null, Vector3.zero);
		bikes.AddComponent<MeshRenderer>();

		GameObject upgrade = Make("Upgrade Screen", cam.transform, new Vector3(0, 0, 10));
		// The upgrade screen starts inactive; Program activates it before sending it messages.
		upgrade.SetActive(false);
		BonusBucksMenuSaver saver = upgrade.AddComponent<BonusBucksMenuSaver>();
		saver.cameraObject = screens;
		saver.bikesFighting = bikes;
		saver.globalBonusBucks = bucks;
		BikeStatsManager stats = upgrade.AddComponent<BikeStatsManager>();
		// Starting stat levels, each paired with a slider below.
		stats.engine = 2;
		stats.nitro = 3;
		stats.handling = 4;
		stats.exhaust = 2;
		stats.tires = 3;
		stats.engineSlider = Slider("Engine", upgrade.transform, new Vector3(0, 200, 0));
		stats.nitroSlider = Slider("Nitro", upgrade.transform, new Vector3(0, 100, 0));
		stats.handlingSlider = Slider("Handling", upgrade.transform, new Vector3(0, 0, 0));
		stats.exhaustSlider = Slider("Exhaust", upgrade.transform, new Vector3(0, -100, 0));
		stats.tiresSlider = Slider("Tires", upgrade.transform, new Vector3(0, -200, 0));
		// The Back button's DisableMenu points at the upgrade screen.
		Button("Back Button", upgrade.transform, new Vector3(-500, -300, 0)).AddComponent<DisableMenu>().currentObject = upgrade;

		Make("Purchaser", null, Vector3.zero).AddComponent<Purchaser>();
	}

	public static void Race() {
		// The ground box is 1 unit thick with its center lowered by 0.5, so its top face is at y =
		// 0, where the bikes' boxes rest.
		Box(Make("Ground", null, Vector3.zero), new Vector3(2000, 1, 2000), false).center = new Vector3(0, -0.5f, 0);

		GameObject waypoints = Make("Waypoints", null, Vector3.zero);
		waypoints.tag = "Waypoints";
		for( int k = 0; k < Waypoints; k++ ) {
			GameObject w = Prop("Waypoint " + k, waypoints.transform, TrackPoint(k), new Vector3(30, 10, 30));
			w.transform.rotation = TrackHeading(k);
			// k % 4 == 0 makes waypoints 0 and 4 checkpoints, half a lap apart.
			if( k % 4 == 0 ) {
				w.AddComponent<ACCheckpoint>();
			}
		}

		GameObject control = Make("LevelControl", null, Vector3.zero);
		control.tag = "level control";
		ranking rank = control.AddComponent<ranking>();
		// ranking and pauseMenu share this object and are both given the same player below.
		pauseMenu menu = control.AddComponent<pauseMenu>();
		control.AddComponent<staticscript>();
		control.AddComponent<MyTestingScript>();
		rank.globalSFXSource = control.AddComponent<AudioSource>();
		rank.checkpointClip = Sound("checkpoint");
		rank.waypointContainer = waypoints;
		// Position Text is passed through Host.Prefab and then given its GUIText; ranking keeps it
		// as displayText.
		GameObject positionText = Host.Prefab(Make("Position Text", null, Vector3.zero));
		positionText.AddComponent<GUIText>();
		rank.displayText = positionText;
		menu.m_WinAudio = Sound("win");
		menu.m_LoseAudio = Sound("lose");

		GameObject mainCamera = Make("Main Camera", null, Vector3.zero);
		// This is the only camera tagged MainCamera in a race, since the UI camera from
		// BuildOverlay is untagged.
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();

		BuildOverlay();

		GameObject player = BuildPlayer();
		rank.playerCar = player;
		menu.playerCar = player;
		// Side by side the two would meet on the way to each waypoint, so the slower starts behind.
		rank.opponents = new ACComputerControl[] {
			BuildOpponent("Opponent 1", new Vector3(-5f, -0.5f, 0f), 20f, 24f, waypoints),
			BuildOpponent("Opponent 2", new Vector3(5f, -0.5f, -10f), 19f, 23f, waypoints) };
		// Only the first opponent gets ACComputerCheckpoints.
		rank.opponents[0].gameObject.AddComponent<ACComputerCheckpoints>();
		BuildProps(waypoints);
	}

	static void BuildOverlay() {
		// HUD objects sit under the UI camera and so take its layer 5 through Make.
		Transform ui = UICamera("UI Camera").transform;
		// The overlay hangs 10 units in front of the camera. The pause panel (-1) and tutorial
		// popup (-2) sit nearer the camera than the labels, with the popup nearest.
		GameObject hud = Make("Overlay", ui, new Vector3(0, 0, 10));
		GameOverlayObject overlay = hud.AddComponent<GameOverlayObject>();
		overlay.scoreLabel = Label("Score", hud.transform, new Vector3(-500, 320, 0));
		overlay.timerLabel = Label("Timer", hud.transform, new Vector3(0, 320, 0));
		overlay.positionLabel = Label("Position", hud.transform, new Vector3(500, 320, 0));
		overlay.bonusLabel = Label("Bonus", hud.transform, new Vector3(0, 250, 0));
		Make("Lives", hud.transform, new Vector3(-500, 260, 0)).AddComponent<LifeSetter>();
		Make("Health Bar", hud.transform, new Vector3(-300, 320, 0)).AddComponent<HealthBarSlider>();
		Make("Bonus Bar", hud.transform, new Vector3(300, 320, 0)).AddComponent<BonusBarSlider>();

		GameObject panel = Make("Pause Panel", hud.transform, new Vector3(0, 0, -1));
		// The panel holds a title label, a figures label and three PauseMenuButtons, whose label
		// texts Program reads.
		PauseButtons pause = overlay.pauseButtons = panel.AddComponent<PauseButtons>();
		pause.titleLabel = Label("Pause Title", panel.transform, new Vector3(0, 200, 0));
		pause.figuresLabel = Label("Pause Figures", panel.transform, new Vector3(0, 50, 0));
		pause.leftButton = PauseButton("Left Button", panel.transform, new Vector3(-300, -200, 0));
		pause.middleButton = PauseButton("Middle Button", panel.transform, new Vector3(0, -200, 0));
		pause.rightButton = PauseButton("Right Button", panel.transform, new Vector3(300, -200, 0));
		// The pause panel starts hidden.
		panel.SetActive(false);

		GameObject popup = overlay.tutorialPopup = Make("Tutorial Popup", hud.transform, new Vector3(0, 0, -2));
		overlay.tutorialTitleLabel = Label("Tutorial Title", popup.transform, new Vector3(0, 200, 0));
		overlay.tutorialTextLabel = Label("Tutorial Text", popup.transform, new Vector3(0, 0, 0));
		// The popup's Close button has a DisableMenu that points back at the popup, which starts
		// hidden.
		Button("Close Button", popup.transform, new Vector3(0, -250, 0)).AddComponent<DisableMenu>().currentObject = popup;
		popup.SetActive(false);

		overlay.checkpointEffect = Effect("Checkpoint Effect", hud.transform);
		overlay.finalCheckpointEffect = Effect("Final Checkpoint Effect", hud.transform);
		// Blood spatter and nitro flame are left unparented, in world space, while the other
		// effects follow the HUD.
		overlay.bloodSpatter = Effect("Blood Spatter", null);
		overlay.nitroVision = Effect("Nitro Vision", hud.transform);
		overlay.nitroFlame = Effect("Nitro Flame", null);
		overlay.invincibilityVision = Effect("Invincibility Vision", hud.transform);

		// Input buttons have boxes but no labels, and Program finds them by these object names
		// ("Nitro Button", "Attack", "Trick").
		GameObject inputObject = Make("Input", ui, new Vector3(0, 0, 10));
		ACInput input = inputObject.AddComponent<ACInput>();
		input.gasButton = InputButton("Gas", inputObject.transform, new Vector3(560, -300, 0));
		input.brakeButton = InputButton("Brake", inputObject.transform, new Vector3(560, -180, 0));
		input.trickButton = InputButton("Trick", inputObject.transform, new Vector3(440, -300, 0));
		input.nitroButton = InputButton("Nitro Button", inputObject.transform, new Vector3(440, -180, 0));
		input.pauseButton = InputButton("Pause", inputObject.transform, new Vector3(560, -60, 0));
		input.attackButton = InputButton("Attack", inputObject.transform, new Vector3(-560, -300, 0));
		input.cameraButton = InputButton("Camera", inputObject.transform, new Vector3(-560, -180, 0));
		input.reverseCameraButton = InputButton("Reverse Camera", inputObject.transform, new Vector3(-440, -300, 0));
	}

	static GameObject BuildPlayer() {
		// TrackPoint(-0.3) is about (-35.0, 1, 145.9), 0.3 waypoint before waypoint 0. Lowering it
		// by 0.5 puts the bottom of the 1-unit-high box on the ground at y = 0.
		GameObject bike = Make("Player Bike", null, TrackPoint(-0.3f) + new Vector3(0, -0.5f, 0));
		bike.tag = "player";
		bike.transform.rotation = TrackHeading(-0.3f);
		bike.AddComponent<Rigidbody>().drag = 0.1f;
		Box(bike, new Vector3(1, 1, 2), false);
		ACPlayer player = bike.AddComponent<ACPlayer>();
		bike.AddComponent<TempCar>();
		bike.AddComponent<SoundController>();
		AudioSource engine = bike.AddComponent<AudioSource>();
		engine.clip = Sound("engine");
		engine.loop = true;
		player.cameraPositions = new Transform[4];
		for( int i = 0; i < 4; i++ ) {
			// Camera position i is (0, 2 + i, -5 - 3i), from (0, 2, -5) up to (0, 5, -14) for i =
			// 3.
			player.cameraPositions[i] = Make("Camera Position " + i, bike.transform, new Vector3(0, 2 + i, -5 - 3 * i)).transform;
		}

		GameObject rider = Make("Rider", bike.transform, new Vector3(0, 0.5f, 0));
		Clips(rider, "mount-bike", "idle", "drive-loop", "drive-left", "drive-right", "backwards", "stoppie 180", "punch-left", "kick-right",
			"drive-hit1", "drive-hit2", "wobble", "drive-nitro", "drive-crash-standup", "wheelie", "drift", "weapon-left", "weapon-right");
		// Clips gives every clip 0.5 s. drive-loop is set to loop, and the two trick clips are
		// stretched to 2 s.
		rider.GetComponent<Animation>()["drive-loop"].wrapMode = WrapMode.Loop;
		rider.GetComponent<Animation>()["wheelie"].clip.length = 2f;
		rider.GetComponent<Animation>()["drift"].clip.length = 2f;
		ACAttack attack = rider.AddComponent<ACAttack>();
		// Trick names must match clips added above, because a name with no clip has no animation
		// state.
		attack.tricks = new string[] { "wheelie", "drift" };
		// The wheelie loop window from 0.5 to 1.0 lies inside the 2 s wheelie clip.
		attack.wheelieLoopStartTime = 0.5f;
		attack.wheelieLoopEndTime = 1.0f;
		attack.m_TrickClip = Sound("trick");
		attack.m_PunchClip = Sound("punch");
		attack.m_KickClip = Sound("kick");
		attack.m_CrashClip = Sound("crash");
		attack.m_WreckClip = Sound("wreck");
		attack.nitroClip = Sound("nitro");
		attack.m_RespawnClip = Sound("respawn");
		attack.m_LandClip = Sound("land");
		attack.m_AwardPointsClip = Sound("points");
		attack.m_MetalScratch = Sound("scratch");
		attack.nitroFlameOffset = new Vector3(0, 0, -1);
		// The weapon arrays on each side are parallel: entry i of the animations, rider animation
		// names and attack moments belongs to one weapon.
		attack.leftWeaponAnimations = new Animation[] { Weapon("Left Weapon", rider.transform) };
		attack.leftWeaponRiderAnimations = new string[] { "weapon-left" };
		attack.leftWeaponAttackMoments = new float[] { 0.3f };
		attack.rightWeaponAnimations = new Animation[] { Weapon("Right Weapon", rider.transform) };
		attack.rightWeaponRiderAnimations = new string[] { "weapon-right" };
		attack.rightWeaponAttackMoments = new float[] { 0.3f };
		GameObject body = Make("Body", bike.transform, Vector3.zero);
		body.AddComponent<MeshRenderer>();
		attack.DeformScript = body.AddComponent<CarDamage>();

		rider.AddComponent<CharacterShadow>();
		GameObject shadowCamera = Make("Shadow Camera", rider.transform, new Vector3(0, 10, 0));
		// Euler(90, 0, 0) turns the camera's forward from +z to -y, so it looks straight down on
		// the rider from 10 units up.
		shadowCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		shadowCamera.AddComponent<Camera>();
		shadowCamera.AddComponent<CharacterShadowHelper>();
		return bike;
	}

	/// <summary>
	/// Returns the weapon's Animation, whose only clip, and so its default, is swing.
	/// </summary>
	static Animation Weapon(string name, Transform rider) {
		GameObject weapon = Make(name, rider, Vector3.zero);
		Animation swing = Clips(weapon, "swing");
		weapon.AddComponent<AudioSource>().clip = Sound("swing");
		weapon.AddComponent<MeshRenderer>();
		weapon.AddComponent<ParticleSystem>().loop = false;
		return swing;
	}

	static ACComputerControl BuildOpponent(string name, Vector3 start, float aheadSpeed, float behindSpeed, GameObject waypoints) {
		// start is an offset in the track's frame: heading * start turns x into sideways and z
		// into along the track. Its y of -0.5 matches the player's height, and Opponent 2's z of
		// -10 starts it 10 units back.
		GameObject bike = Make(name, null, TrackPoint(-0.3f) + TrackHeading(-0.3f) * start);
		bike.tag = "Enemy";
		bike.transform.rotation = TrackHeading(-0.3f);
		bike.AddComponent<Rigidbody>().drag = 0.1f;
		Box(bike, new Vector3(1, 1, 2), false);
		bike.AddComponent<MeshRenderer>();
		ACComputerControl ai = bike.AddComponent<ACComputerControl>();
		ai.waypointContainer = waypoints;
		ai.doLaps = true;
		// Opponent 1 gets 20 and 24, and Opponent 2 gets 19 and 23.
		ai.waypointMaxSpeedAhead = aheadSpeed;
		ai.waypointMaxSpeedBehind = behindSpeed;

		GameObject rider = Make("Rider", bike.transform, new Vector3(0, 0.5f, 0));
		Box(rider, new Vector3(0.8f, 1, 0.8f), false);
		Clips(rider, "mount-bike", "crash", "drive-hit1", "drive-hit2", "punch-left", "kick-right", "drive-left", "drive-right", "drive-loop", "wheelie");
		rider.GetComponent<Animation>()["drive-loop"].wrapMode = WrapMode.Loop;
		ACEnemy enemy = rider.AddComponent<ACEnemy>();
		enemy.tricks = new string[] { "wheelie" };
		// Each sound gets its own AudioSource on the rider.
		enemy.m_PunchSound = Source(rider, "punch");
		enemy.m_KickSound = Source(rider, "kick");
		enemy.m_CrashSound = Source(rider, "crash");
		// The enemy's health bar sits 2.5 units above its bike.
		enemy.m_HealthBar = Make("Enemy Health Bar", bike.transform, new Vector3(0, 2.5f, 0));
		enemy.m_HealthBar.AddComponent<UISlider>();
		return ai;
	}

	static void BuildProps(GameObject waypoints) {
		// Items sit at chord midpoints 0.5 to 3.5, one per straight in the first half of the lap.
		// The other props use the straights from waypoint 4 on.
		Item<ACItemNitroTrigger>("Nitro", 0.5f);
		Item<ACItemHeartTrigger>("Heart", 1.5f);
		Item<ACItemLifeTrigger>("Life", 2.5f);
		Item<ACItemInvincibleTrigger>("Invincible", 3.5f).invincibleTimer = 5f;
		// A 16 x 6 x 16 trigger at the middle of the chord from waypoint 4 to 5, with MinSpeed
		// 150.
		Prop("Ragdoll Trigger", null, ChordPoint(4.5f), new Vector3(16, 6, 16)).AddComponent<ACRagdollTrigger>().MinSpeed = 150f;
		Prop("Stunt Trigger", null, ChordPoint(5.5f), new Vector3(30, 10, 30)).AddComponent<ACStuntTrigger>();
		// A plain trigger prop with a renderer and no script.
		Prop("Cube", null, ChordPoint(6.5f), new Vector3(30, 10, 30));

		// Multiplying the whole point by 1.1 also lifts y from 1 to 1.1. TrackPoint(5.6) is about
		// (-142.7, 1, -46.4), so the car lands near (-156.9, 0.6, -51.0), 15 units outside the
		// circle.
		GameObject car = Make("Parked Car", null, TrackPoint(5.6f) * 1.1f + new Vector3(0, -0.5f, 0));
		car.transform.rotation = TrackHeading(5.6f);
		car.AddComponent<Rigidbody>();
		Box(car, new Vector3(2, 1, 4), false);
		car.AddComponent<MeshRenderer>();
		car.AddComponent<resetcar>();
		ACComputerControl carControl = car.AddComponent<ACComputerControl>();
		carControl.isCar = true;
		carControl.canTargetPlayer = false;
		carControl.catchUp = false;
		// The car's AI starts from waypoint 6 on the same container as the bikes.
		carControl.startingWaypoint = 6;
		carControl.waypointContainer = waypoints;
		// The trigger sits at k = 5.2, just before the car's spot at 5.6, and targets carControl.
		Prop("Car Trigger", null, ChordPoint(5.2f), new Vector3(16, 6, 16)).AddComponent<ACCarTrigger>().target = carControl;

		GameObject tunnel = Prop("Tunnel", null, ChordPoint(7.5f), new Vector3(16, 6, 16));
		ACAudioTrigger echo = tunnel.AddComponent<ACAudioTrigger>();
		// The tunnel sound is set to loop until the trigger is left.
		echo.LoopUntilExit = true;
		echo.soundEffect = Sound("tunnel");
		GameObject roof = Make("Tunnel Roof", null, ChordPoint(7.5f) + new Vector3(0, 8, 0));
		roof.AddComponent<MeshRenderer>();
		Make("Roof Lights", roof.transform, Vector3.zero).AddComponent<MeshRenderer>();
		// DisableObjects is given the roof, which carries the roof lights as a child.
		tunnel.AddComponent<DisableObjects>().theObject = roof;

		// Scaling by 1.2 puts the crowd at radius 180, 30 units outside the track, with y = 1.2.
		// The names given to ACAnimLoop match the two clips.
		GameObject crowd = Make("Crowd", null, TrackPoint(1f) * 1.2f);
		Clips(crowd, "cheer", "wave");
		crowd.AddComponent<ACAnimLoop>().animations = new string[] { "cheer", "wave" };

		GameObject glow = Make("Fuel Cell Glow", null, TrackPoint(2f) + new Vector3(0, 4, 0));
		glow.AddComponent<MeshRenderer>();
		glow.AddComponent<FuelCellGlowLookAt>();

		GameObject buildings = Make("Buildings", null, new Vector3(0, 0, 0));
		// This one Material instance is shared by all three buildings through sharedMaterials.
		// CombineChildren is added to their parent only after the children exist.
		Material wall = new Material();
		for( int i = 0; i < 3; i++ ) {
			// Buildings stand 20 apart along x, and each is a 10 x 10 quad.
			GameObject building = Make("Building " + i, buildings.transform, new Vector3(i * 20, 0, 0));
			building.AddComponent<MeshFilter>().sharedMesh = Quad();
			building.AddComponent<MeshRenderer>().sharedMaterials = new Material[] { wall };
		}
		buildings.AddComponent<CombineChildren>();

		GameObject path = Make("Pedestrian Path", null, Vector3.zero);
		for( int i = 0; i < 3; i++ ) {
			// Path points run along x = 200, at z = 0, 10 and 20, outside the track's 150 radius.
			Prop("Path Point " + i, path.transform, new Vector3(200, 1, i * 10), new Vector3(2, 4, 2));
		}
		// Walker and ragdoll go through Host.Prefab and are only referenced by the pedestrian; the
		// walker's walk clip loops.
		GameObject walker = Host.Prefab(Make("Walker", null, Vector3.zero));
		Clips(walker, "walk")["walk"].wrapMode = WrapMode.Loop;
		walker.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh();
		GameObject ragdoll = Host.Prefab(Make("Pedestrian Ragdoll", null, Vector3.zero));
		ragdoll.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh();
		// The pedestrian starts at z = -10, 10 units before the first path point, on the
		// Pedestrian layer named in Register.
		GameObject pedestrian = Make("Pedestrian", null, new Vector3(200, 1, -10));
		pedestrian.layer = PedestrianLayer;
		Box(pedestrian, new Vector3(1, 2, 1), false);
		ACPedestrian walk = pedestrian.AddComponent<ACPedestrian>();
		// Scenes adds no Rigidbody to the pedestrian, and the one set kinematic here is read only
		// after ACPedestrian has been added.
		pedestrian.GetComponent<Rigidbody>().isKinematic = true;
		walk.waypointContainer = path;
		walk.modelPrefab = walker;
		walk.ragdollPrefab = ragdoll;
		walk.modelMaterial = new Material();
	}

	/// <summary>
	/// Each item is a 16 x 6 x 16 trigger at ChordPoint(k), obtainable 3 times and respawning after
	/// 5.
	/// </summary>
	static T Item<T>(string name, float k) where T : ACItemTrigger {
		T item = Prop(name, null, ChordPoint(k), new Vector3(16, 6, 16)).AddComponent<T>();
		item.maxTimesObtainable = 3;
		item.respawnTime = 5f;
		return item;
	}

	// Builders of the blank parts.

	public static GameObject Make(string name, Transform parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		if( parent != null ) {
			// With a parent, the child's local rotation is reset and it takes the parent's layer,
			// which is how UI objects get layer 5.
			go.transform.parent = parent;
			go.transform.localRotation = Quaternion.identity;
			go.layer = parent.gameObject.layer;
		}
		// This is set after parenting, so the position is relative to the parent; with no parent
		// it is a world position.
		go.transform.localPosition = localPosition;
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	// A trigger box with a renderer.
	static GameObject Prop(string name, Transform parent, Vector3 position, Vector3 size) {
		// The prop is made at the parent's origin and then placed by world position, so position
		// means the same with or without a parent.
		GameObject go = Make(name, parent, Vector3.zero);
		go.transform.position = position;
		// Props are trigger boxes, unlike the solid boxes on bikes, riders, ground, buttons and
		// the pedestrian.
		Box(go, size, true);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static Animation Clips(GameObject go, params string[] names) {
		Animation animation = go.AddComponent<Animation>();
		foreach( string name in names ) {
			// Every clip is 0.5 s long and its state is named after it; the first clip added
			// becomes the Animation's default clip.
			animation.AddClip(new AnimationClip { name = name, length = 0.5f }, name);
		}
		return animation;
	}

	static AudioClip Sound(string name) {
		// A clip with only a name.
		return new AudioClip { name = name };
	}

	static AudioSource Source(GameObject go, string clip) {
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Sound(clip);
		return source;
	}

	static Mesh Quad() {
		Mesh mesh = new Mesh();
		// A 10 x 10 square in the xy plane at z = 0, made of the two triangles (0, 1, 2) and (0,
		// 2, 3).
		mesh.vertices = new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 10, 0), new Vector3(10, 10, 0), new Vector3(10, 0, 0) };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		return mesh;
	}

	// An orthographic camera one unit a pixel, far above the track, that draws the UI layer.
	static GameObject UICamera(string name) {
		GameObject cam = Make(name, null, new Vector3(0, 5000, 0));
		// Layer 5 is set on the camera so that Make passes it to every UI child.
		cam.layer = 5;
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		// orthographicSize is half the visible height, so a 720-pixel screen gives 360, or one
		// world unit per pixel.
		camera.orthographicSize = Screen.height / 2;
		return cam;
	}

	static UILabel Label(string name, Transform parent, Vector3 position) {
		return Make(name, parent, position).AddComponent<UILabel>();
	}

	static UISlider Slider(string name, Transform parent, Vector3 position) {
		return Make(name, parent, position).AddComponent<UISlider>();
	}

	static GameObject Button(string name, Transform parent, Vector3 position) {
		GameObject button = Make(name, parent, position);
		Box(button, new Vector3(100, 60, 1), false);
		// A button's label starts as its object name, so pause buttons print their names until
		// their text is changed.
		button.AddComponent<UILabel>().text = name;
		button.AddComponent<ButtonResizer>();
		return button;
	}

	static PauseMenuButton PauseButton(string name, Transform parent, Vector3 position) {
		PauseMenuButton button = Button(name, parent, position).AddComponent<PauseMenuButton>();
		// label is the button's own UILabel, which PrintScreen reads.
		button.label = button.GetComponent<UILabel>();
		return button;
	}

	static ACInputButton InputButton(string name, Transform parent, Vector3 position) {
		GameObject button = Make(name, parent, position);
		// Input buttons get a solid 100 x 100 box and no label.
		Box(button, new Vector3(100, 100, 1), false);
		return button.AddComponent<ACInputButton>();
	}

	static GameObject Effect(string name, Transform parent) {
		GameObject effect = Make(name, parent, Vector3.zero);
		effect.AddComponent<MeshRenderer>();
		// Effects start inactive.
		effect.SetActive(false);
		return effect;
	}
}
