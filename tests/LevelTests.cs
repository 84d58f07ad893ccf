/*
 * Each test starts the menu or a race, then sets keys, axes, tilt or object state through Host and
 * Hands. It steps frames or seconds and reads what the level's smaller scripts did to input
 * values, audio, renderers, transforms, mesh data, console output or object names. Tests that set
 * Host state, such as the platform or the console writer, share it with whatever runs after them
 * unless they put it back.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The race level's other parts: input, area triggers, props and the helper scripts.
/// </summary>
public class LevelTests
{
	[Fact]
	public void InputMergesKeysButtonsAndTilt() {
		Game.StartRace(0f);
		ACInput input = Hands.Find("Input").GetComponent<ACInput>();
		Host.SetAxis("Vertical", -0.5f);
		Host.SetAxis("Horizontal", 0.3f);
		Host.SetButton("Attack", true);
		Hands.Frame();
		// Keyboard axes pass straight through ACInput. Attack, held for one frame and let go in
		// the next, must leave kick-right playing.
		Assert.Equal(-0.5f, input.GetVertical());
		Assert.Equal(0.3f, input.GetHorizontal());
		Host.SetAxis("Vertical", 0f);
		Host.SetAxis("Horizontal", 0f);
		Host.SetButton("Attack", false);
		Hands.Frame();
		Assert.True(Game.Rider.GetComponent<Animation>().IsPlaying("kick-right"));
		Host.platform = RuntimePlatform.Android;
		Host.SetAcceleration(new Vector3(0.8f, 0f, 0f));
		Hands.Frame();
		// On Android tilt feeds the horizontal axis: an x acceleration of 0.8 must read as 0.6, to
		// four places.
		Assert.Equal(0.6f, input.GetHorizontal(), 4);
		Hands.Hold(Game.Button("Trick"), true);
		Hands.Frame();
		Assert.True(input.GetTrick());
		Assert.True(input.GetTrickDown());

		// After Pause is tapped, holding Trick no longer registers.
		Hands.Tap(Game.Button("Pause"));
		Hands.Hold(Game.Button("Trick"), true);
		Hands.Frame();
		Assert.False(input.GetTrick());
	}

	// The bike rides from just before the tunnel, on the last straight, to the finish waypoint.
	static void RideToTheTunnel() {
		Game.StartRace(26f);
		Game.Player.transform.position = Scenes.ChordPoint(7.1f) - new Vector3(0f, 0.5f, 0f);
	}

	[Fact]
	public void TunnelSoundLoopsUntilThePlayerLeaves() {
		RideToTheTunnel();
		AudioSource echo = Hands.Find("Tunnel").GetComponent<AudioSource>();
		// The echo has to start within 3 s of the ride. It must stop only once the bike is over 8
		// units from the tunnel source.
		Assert.True(Game.RunUntil(() => echo.isPlaying, 3f));
		Assert.True(echo.loop);
		Assert.Equal("tunnel", echo.clip.name);
		Assert.True(Game.RunUntil(() => !echo.isPlaying, 3f));
		Assert.True((Game.Player.transform.position - echo.transform.position).magnitude > 8f);
	}

	[Fact]
	public void TunnelRoofHidesWhileSomethingIsInside() {
		RideToTheTunnel();
		Renderer[] roof = Hands.Find("Tunnel Roof").GetComponentsInChildren<Renderer>();
		Assert.Equal(2, roof.Length);
		// Both roof renderers must hide together while the bike is inside and come back together
		// once it is through.
		Assert.True(Game.RunUntil(() => !roof[0].enabled, 3f));
		Assert.False(roof[1].enabled);
		Assert.True(Game.RunUntil(() => roof[0].enabled && roof[1].enabled, 3f));
	}

	[Fact]
	public void AnimLoopPlaysItsClipsInTurnUntilDeactivated() {
		Game.StartRace(0f);
		GameObject crowd = Hands.Find("Crowd");
		Animation clips = crowd.GetComponent<Animation>();
		// Toggling the object off and on restarts the loop with cheer, then wave after 0.6 s, then
		// cheer again 0.5 s later. With deactivateAfterPlay set, 1.1 s more must leave the object
		// inactive.
		crowd.SetActive(false);
		crowd.SetActive(true);
		Assert.True(clips.IsPlaying("cheer"));
		Hands.Run(0.6f);
		Assert.True(clips.IsPlaying("wave"));
		Hands.Run(0.5f);
		Assert.True(clips.IsPlaying("cheer"));
		crowd.GetComponent<ACAnimLoop>().deactivateAfterPlay = true;
		Hands.Run(1.1f);
		Assert.False(crowd.activeSelf);
	}

	[Fact]
	public void GlowFacesTheCameraOnlyWhileVisible() {
		Game.StartRace(0f);
		Transform glow = Hands.Find("Fuel Cell Glow").transform;
		Transform cam = Camera.main.transform;
		// Placed 20 units in front of the camera and 3 to the side, the glow is on screen. Two
		// frames let it turn fully toward the camera. Behind the camera it disables itself and its
		// rotation stays put.
		glow.position = cam.position + cam.forward * 20f + cam.right * 3f;
		Hands.Frame();
		Hands.Frame();
		Assert.True(glow.GetComponent<FuelCellGlowLookAt>().enabled);
		Assert.Equal(1f, Vector3.Dot(glow.forward, (cam.position - glow.position).normalized), 3);
		glow.position = cam.position - cam.forward * 20f;
		Hands.Frame();
		Assert.False(glow.GetComponent<FuelCellGlowLookAt>().enabled);
		Quaternion idle = glow.rotation;
		Hands.Frame();
		Assert.Equal(idle, glow.rotation);
	}

	[Fact]
	public void HoldingRResetsTheCar() {
		Game.StartRace(0f);
		Transform car = Hands.Find("Parked Car").transform;
		Host.SetKey("r", true);
		Hands.Frame();
		// One frame of holding r puts the car back at this fixed spot with no rotation.
		Assert.Equal(new Vector3(1449, 5, 520), car.position);
		Assert.Equal(Quaternion.identity, car.rotation);
	}

	[Fact]
	public void ShadowCameraPassReachesTheCharacterShadow() {
		Game.StartRace(0f);
		CharacterShadow shadow = Game.Rider.GetComponent<CharacterShadow>();
		int passes = shadow.shadowPasses;
		Hands.Run(0.1f);
		// 0.1 s of play must add exactly three shadow passes, and the in-pass flag must be clear
		// between them.
		Assert.Equal(passes + 3, shadow.shadowPasses);
		Assert.False(shadow.inShadowPass);
	}

	[Fact]
	public void ChildMeshesCombineIntoOne() {
		Game.StartRace(0f);
		GameObject buildings = Hands.Find("Buildings");
		Mesh combined = buildings.GetComponent<MeshFilter>().mesh;
		// 12 vertices, with the second six triangle indices starting at vertex 4, show the
		// children's meshes stacked into one array. Only the parent then renders.
		Assert.Equal(12, combined.vertices.Length);
		Assert.Equal(new int[] { 4, 5, 6, 4, 6, 7 }, combined.triangles[6..12]);
		Assert.Equal(new Vector3(30, 10, 0), combined.vertices[6]);
		Assert.True(buildings.GetComponent<Renderer>().enabled);
		foreach( Transform building in buildings.transform ) {
			Assert.False(building.GetComponent<Renderer>().enabled);
		}
	}

	[Fact]
	public void TestingScriptLogsTheLevelEveryFiveSeconds() {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Console output is captured and restored in finally, so a failure inside still gives
		// later tests the real console. Splitting on the marker and subtracting one counts its
		// lines, which must be two in 4.1 s.
		Console.SetOut(log);
		try {
			Game.StartRace(0f);
			Hands.Run(4.1f);
		}
		finally {
			Console.SetOut(console);
		}
		Assert.Equal(2, log.ToString().Split("DebugObject_A Execute...").Length - 1);
		Assert.Contains("potentialWaypoints[] Length : 9", log.ToString());
		Assert.Contains("enemyScript object : Rider", log.ToString());
	}

	[Fact]
	public void StaticFlagIsOffAtLevelStart() {
		Hands.StartGame();
		// The flag is set by hand before Play, so the level load must be what clears it.
		staticscript.goStatic = true;
		Hands.Click(GameObject.Find("Play Button"));
		Hands.Run(0.1f);
		Assert.False(staticscript.goStatic);
	}

	[Fact]
	public void OpponentRenamesTheCubeItPasses() {
		Game.StartRace(0f);
		// The opponent gets up to 50 s to pass the cube, after which no object named Cube may
		// remain.
		Assert.True(Game.RunUntil(() => Hands.Find("Cube1") != null, 50f));
		Assert.Null(Hands.Find("Cube"));
		GameObject cube = Hands.Find("Cube1");

		// Twenty counted cubes end the first lap, and the next lap renames Cube1.
		ACComputerCheckpoints counter = Game.Opponent.GetComponent<ACComputerCheckpoints>();
		for (int i = 1; i < 20; i++)
			counter.OnTriggerEnter(new GameObject("Cube").AddComponent<BoxCollider>());
		counter.OnTriggerEnter(cube.GetComponent<Collider>());
		Assert.Equal("Cube2", cube.name);
	}
}
