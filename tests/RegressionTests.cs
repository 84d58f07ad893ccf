/*
 * Each test calls the game's own trigger, LevelManager or menu paths directly, or plays a short
 * stretch. It then checks the counts, saved level, input value or buttons straight after.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Faults that once gave a wrong result, each test failing with the old code.
/// </summary>
public class RegressionTests
{
	[Fact]
	public void PlayerLapCountsTheLastWaypointOfEveryLap() {
		Game.StartRace(0f);
		for( int i = 0; i < 2 * Scenes.Waypoints; i++ ) {
			// i % Waypoints walks the waypoints in order twice. Both last waypoints must count,
			// giving 2 * Waypoints checkpoints and lap 3.
			Game.Rank.CheckForWaypointTrigger(Game.Waypoint(i % Scenes.Waypoints));
		}
		Assert.Equal(2 * Scenes.Waypoints, Game.Rank.GetCheckpoints());
		Assert.Equal(3, Game.Rank.GetLap());
	}

	[Fact]
	public void OpponentWithLapsRidesOnAfterItsFirstLap() {
		Game.StartRace(0f);
		ACComputerControl opponent = Game.Opponent;
		for( int k = 0; k < Scenes.Waypoints; k++ ) {
			opponent.OnTriggerEnter(Game.Waypoint(k));
		}
		Assert.Equal(2, opponent.GetLap());
		Vector3 start = opponent.transform.position;
		// Between laps the opponent must keep moving, over 2 units in 1 s. Its waypoint count then
		// goes on past the lap, up to 2 * Waypoints.
		Hands.Run(1f);
		Assert.True((opponent.transform.position - start).magnitude > 2f);
		for( int k = 0; k < Scenes.Waypoints; k++ ) {
			opponent.OnTriggerEnter(Game.Waypoint(k));
		}
		Assert.Equal(2 * Scenes.Waypoints, opponent.GetCurrentWaypoint());
		Assert.Equal(3, opponent.GetLap());
	}

	[Fact]
	public void NextLevelReachesTheLastLevelThenWraps() {
		Hands.StartGame();
		LevelManager.SelectNextLevel(1, Hands.Find("Level 1 Screen"));
		Assert.Equal(2, PlayerPrefs.GetInt("selectedLevel"));
		Assert.True(Hands.Find("Level 2 Screen").activeSelf);
		// Next from the last level, 2, wraps to 1.
		LevelManager.SelectNextLevel(2, Hands.Find("Level 2 Screen"));
		Assert.Equal(1, PlayerPrefs.GetInt("selectedLevel"));
		Assert.True(Hands.Find("Level 1 Screen").activeSelf);
	}

	[Fact]
	public void ThrottleEasesToTheBrakeOverSmoothTime() {
		Game.StartRace(0f);
		ACInput input = Hands.Find("Input").GetComponent<ACInput>();
		Assert.Equal(1f, input.GetVertical());
		Hands.Hold(Game.Button("Brake"), true);
		Hands.Frame();
		Hands.Frame();
		Hands.Frame();
		// After three frames of Brake the value lies between -0.9 and 0.9, at neither end. 0.2 s
		// later it must be exactly -1.
		Assert.InRange(input.GetVertical(), -0.9f, 0.9f);
		Hands.Run(0.2f);
		Assert.Equal(-1f, input.GetVertical());
	}

	[Fact]
	public void MenuFromAnEndScreenKeepsTimeRunning() {
		Game.StartRace(0f);
		Game.Rank.m_fCheckpointTime = 0.1f;
		// A 0.1 s timer and 5.3 s reach the end screen, whose Left Button must load the menu with
		// time at 1.
		Hands.Run(5.3f);
		Hands.Click(Hands.Find("Left Button"));
		Hands.Run(0.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("0", Game.Label("Global Bonus Bucks"));
	}

	[Fact]
	public void MenuOpensOnTheSavedLevelsScreen() {
		Hands.StartGame();
		// The saved level is set before scene 0 reloads, so the menu must open on it.
		PlayerPrefs.SetInt("selectedLevel", 2);
		Application.LoadLevel(0);
		Hands.Run(0.1f);
		Assert.True(Hands.Find("Level 2 Screen").activeSelf);
		Assert.False(Hands.Find("Level 1 Screen").activeSelf);
	}

	[Fact]
	public void LastLevelsWinScreenOffersNoNext() {
		Hands.StartGame();
		LevelManager.SelectLevel(2, Hands.Find("Level 1 Screen"));
		Hands.Click(GameObject.Find("Play Button"));
		Hands.Run(0.1f);
		// Forcing the win screen on level 2 keeps Middle Button but hides Right, the next-level
		// choice.
		Game.Menu.CalculateWinScreen();
		Hands.Run(5.1f);
		Assert.True(Hands.Find("Middle Button").activeSelf);
		Assert.False(Hands.Find("Right Button").activeSelf);
	}
}
