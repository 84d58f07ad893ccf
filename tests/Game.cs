using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, and reaches into the scene the way the tests need.
/// </summary>
static class Game
{
	public static ranking Rank { get { return GameObject.FindWithTag("level control").GetComponent<ranking>(); } }
	public static pauseMenu Menu { get { return GameObject.FindWithTag("level control").GetComponent<pauseMenu>(); } }
	public static GameObject Player { get { return GameObject.FindWithTag("player"); } }
	public static ACAttack Rider { get { return Player.GetComponentInChildren<ACAttack>(); } }

	/// <summary>
	/// Level 1 from the menu's play button, the tutorial seen and closed, the countdown over.
	/// </summary>
	public static void StartRace(float rideSpeed = 0f) {
		Hands.StartGame();
		Hands.rideSpeed = rideSpeed;
		Hands.Frame();
		Hands.Click(GameObject.Find("Play Button"));
		Hands.Frame();
		Hands.Frame();
		Hands.Click(Hands.Find("Close Button"));
		Hands.Click(Hands.Find("Right Button"));
		Hands.Run(3.1f);
		Assert.False(Rank.IsDoingCountdown());
	}

	public static string Label(string name) {
		return Hands.Find(name).GetComponent<UILabel>().text;
	}

	public static float Slider(string name) {
		return Hands.Find(name).GetComponent<UISlider>().sliderValue;
	}

	public static void NoScriptErrors() {
		Assert.Empty(Host.exceptions.Select(e => e.ToString()));
	}
}
