/*
 * Each test starts a race, moves the bike or presses its on-screen buttons, and steps time. It
 * then reads the transforms, animations, sounds and labels that ACPlayer's reactions change.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// What reaches the scripts only through ACPlayer: ground contact, the camera inputs and the
/// ragdoll trigger. Its other triggers (waypoints, items, nitro, car and audio triggers) are tested
/// where they are used.
/// </summary>
public class ACPlayerTests
{
	[Fact]
	public void LandingAfterAJumpBouncesTheBodyAndWobblesTheRider() {
		Game.StartRace(0f);
		Game.Player.transform.position += new Vector3(0f, 3f, 0f);
		Hands.Frame();
		Assert.True(Game.Rider.IsInAir());
		// The bike was lifted 3 units, so it must land within 2 s. The body's y scale then dips
		// below 1 and must be back to exactly 1 after 0.5 s.
		Assert.True(Game.RunUntil(() => !Game.Rider.IsInAir(), 2f));
		Assert.True(Hands.Find("Body").transform.localScale.y < 1f);
		Assert.True(Game.Rider.GetComponent<Animation>().IsPlaying("wobble"));
		Assert.Contains(Game.Rider.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.clip.name == "land");
		Hands.Run(0.5f);
		Assert.Equal(1f, Hands.Find("Body").transform.localScale.y);
	}

	[Fact]
	public void CameraButtonsPlaceTheMainCamera() {
		Game.StartRace(0f);
		Transform[] spots = Game.Player.GetComponent<ACPlayer>().cameraPositions;
		Transform cam = Camera.main.transform;
		Assert.Equal(spots[0].position, cam.position);
		Hands.Tap(Game.Button("Camera"));
		Assert.Equal(spots[1].position, cam.position);
		Hands.Hold(Game.Button("Reverse Camera"), true);
		Hands.Frame();
		// Holding Reverse Camera puts the camera 8 units ahead in bike space, looking straight
		// back with a dot of -1. Letting go restores spots[1].
		Vector3 local = Game.Player.transform.InverseTransformPoint(cam.position);
		Assert.Equal(8f, local.z, 3);
		Assert.Equal(-1f, Vector3.Dot(cam.forward, Game.Player.transform.forward), 3);
		Hands.Hold(Game.Button("Reverse Camera"), false);
		Hands.Frame();
		Assert.Equal(spots[1].position, cam.position);
	}

	[Fact]
	public void RagdollTriggerKnocksTheRiderOffOnlyAboveItsSpeed() {
		Game.StartRace(0f);
		Transform bike = Game.Player.transform;
		Transform trigger = Hands.Find("Ragdoll Trigger").transform;
		foreach( float speed in new float[] { 30f, 50f } ) {
			Vector3 heading = Scenes.TrackHeading(4.5f) * Vector3.forward;
			bike.position = trigger.position - heading * 15f - new Vector3(0f, 0.5f, 0f);
			bike.rotation = Quaternion.LookRotation(heading);
			Game.Player.GetComponent<Rigidbody>().velocity = heading * speed;
			Host.Frame(0.5f);
			Host.Frame(0.5f);
			// 150 / 3.6 is about 41.7, so only the 50 pass, started 15 units before the trigger,
			// expects isRagdolling. That single fall leaves Lives at 2.
			Assert.Equal(speed > 150f / 3.6f, Game.Rank.isRagdolling);
		}
		Assert.Equal("2", Game.Label("Lives"));
	}
}
