using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, and reads the scene the way the tests need.
/// </summary>
static class Game
{
	public static ranking Rank { get { return GameObject.FindWithTag("level control").GetComponent<ranking>(); } }
	public static pauseMenu Menu { get { return GameObject.FindWithTag("level control").GetComponent<pauseMenu>(); } }
	public static GameObject Player { get { return GameObject.FindWithTag("player"); } }
	public static ACAttack Rider { get { return Player.GetComponentInChildren<ACAttack>(); } }
	public static ACComputerControl Opponent { get { return Rank.opponents[0]; } }

	/// <summary>
	/// Level 1 from the menu's play button, the tutorial seen and closed, the countdown over;
	/// with one opponent, the second is taken out of the race before it starts.
	/// </summary>
	public static void StartRace(float rideSpeed = 0f, bool oneOpponent = false) {
		Hands.StartGame();
		Hands.rideSpeed = rideSpeed;
		Hands.Click(GameObject.Find("Play Button"));
		Hands.Frame();
		Hands.Frame();
		Hands.Click(Hands.Find("Close Button"));
		Hands.Click(Hands.Find("Right Button"));
		Rank.opponents[1].gameObject.SetActive(!oneOpponent);
		Hands.Run(3.1f);
		Assert.False(Rank.IsDoingCountdown());
	}

	/// <summary>
	/// Frames until done, at most the given seconds of game time.
	/// </summary>
	public static bool RunUntil(Func<bool> done, float seconds) {
		for( float end = Time.realtimeSinceStartup + seconds; !done(); ) {
			if( Time.realtimeSinceStartup > end ) {
				return false;
			}
			Hands.Frame();
		}
		return true;
	}

	/// <summary>
	/// A fast player has the opponent ride alongside to attack, on the left or on the right.
	/// </summary>
	public static GameObject EnemyAlongside() {
		ACPlayer player = Player.GetComponent<ACPlayer>();
		Assert.True(RunUntil(() => (player.leftEnemy ?? player.rightEnemy) != null
			&& ((player.leftEnemy ?? player.rightEnemy).transform.position - Player.transform.position).sqrMagnitude < 4f, 15f));
		return player.leftEnemy ?? player.rightEnemy;
	}

	public static ACInputButton Button(string name) {
		return Hands.Find(name).GetComponent<ACInputButton>();
	}

	public static string Label(string name) {
		return Hands.Find(name).GetComponent<UILabel>().text;
	}

	public static float Slider(string name) {
		return Hands.Find(name).GetComponent<UISlider>().sliderValue;
	}

	public static Collider Waypoint(int k) {
		return GameObject.FindWithTag("Waypoints").transform.GetChild(k).GetComponent<Collider>();
	}

	public static string[] Buttons() {
		return Hands.Find("Pause Panel").GetComponentsInChildren<PauseMenuButton>().Select(b => b.label.text).ToArray();
	}

	public static void NoScriptErrors() {
		Assert.Empty(Host.exceptions.Select(e => e.ToString()));
	}
}
