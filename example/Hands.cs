using System.Linq;
using UnityEngine;

/// <summary>
/// What Unity, NGUI's event camera and the player's hands do around the scripts: run frames,
/// click NGUI buttons, touch the on-screen buttons, and move the player's bike.
/// </summary>
public static class Hands
{
	public const float FrameTime = 1f / 30f;
	// The bike's speed in m/s; 0 leaves it where it is.
	public static float rideSpeed;

	/// <summary>
	/// A fresh device: no saved progress, the menu loaded and its first frame run.
	/// </summary>
	public static void StartGame() {
		Host.Reset();
		rideSpeed = 26f;
		Scenes.Register();
		Host.Load(0);
		Frame();
	}

	public static void Run(float seconds) {
		for( float t = 0f; t < seconds - 0.0001f; t += FrameTime ) {
			Frame();
		}
	}

	public static void Frame() {
		Ride();
		Host.Frame(FrameTime);
	}

	/// <summary>
	/// NGUI's click: press, release, then OnClick.
	/// </summary>
	public static void Click(GameObject button) {
		button.SendMessage("OnPress", true);
		button.SendMessage("OnPress", false);
		button.SendMessage("OnClick");
	}

	/// <summary>
	/// A finger on an on-screen button for one frame, lifted over it on the next.
	/// </summary>
	public static void Tap(ACInputButton button) {
		Vector3 point = ScreenPoint(button);
		Host.SetTouches(new Touch { position = new Vector2(point.x, point.y), phase = TouchPhase.Began });
		Frame();
		Host.SetTouches(new Touch { position = new Vector2(point.x, point.y), phase = TouchPhase.Ended });
		Frame();
		Host.SetTouches();
	}

	/// <summary>
	/// The mouse held down over an on-screen button, or let go.
	/// </summary>
	public static void Hold(ACInputButton button, bool held) {
		Host.SetMouse(ScreenPoint(button), held);
	}

	// Where the button shows on the screen of the camera that draws it, one unit a pixel.
	static Vector3 ScreenPoint(ACInputButton button) {
		Transform cam = button.transform;
		while( cam.GetComponent<Camera>() == null ) {
			cam = cam.parent;
		}
		Vector3 local = cam.InverseTransformPoint(button.transform.position);
		return new Vector3(local.x + Screen.width / 2f, local.y + Screen.height / 2f, 0f);
	}

	/// <summary>
	/// Any object of the scene by name, active or not.
	/// </summary>
	public static GameObject Find(string name) {
		return Host.SceneObjects().FirstOrDefault(g => g.name == name);
	}

	/// <summary>
	/// Physics and the rider's hands: the bike heads for its next waypoint at rideSpeed, and waits
	/// while the race counts down, the rider is down or rideSpeed is 0.
	/// </summary>
	public static void Ride() {
		GameObject bike = GameObject.FindWithTag("player");
		if( bike == null ) {
			return;
		}
		ranking rank = GameObject.FindWithTag("level control").GetComponent<ranking>();
		Transform waypoints = GameObject.FindWithTag("Waypoints").transform;
		Vector3 toNext = waypoints.GetChild(rank.GetCheckpoints() % waypoints.childCount).position - bike.transform.position;
		toNext.y = 0f;
		bool riding = !rank.IsDoingCountdown() && !rank.isRagdolling && rideSpeed > 0f;
		Vector3 velocity = riding ? toNext.normalized * rideSpeed : Vector3.zero;
		// Gravity: a bike above the ground falls to it and lands on its wheels.
		RaycastHit ground;
		if( Physics.Raycast(bike.transform.position, -Vector3.up, out ground, 1000f, ~0) ) {
			float height = ground.distance - 0.5f;
			if( height < 0.05f ) {
				bike.transform.position -= new Vector3(0f, height, 0f);
			}
			else {
				velocity.y = -Mathf.Min(height / FrameTime, 10f);
			}
		}
		bike.GetComponent<Rigidbody>().velocity = velocity;
		if( riding ) {
			bike.transform.rotation = Quaternion.LookRotation(toNext);
		}
	}
}
