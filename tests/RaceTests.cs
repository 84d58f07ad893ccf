/*
 * Each test starts a race as the game does and lets it play, or steps it with a few direct presses
 * or state changes. It then checks score, labels, sliders, animations, rank and saved progress.
 * Waits go through Game.RunUntil, whose result is asserted, so a condition not reached within its
 * limit fails the test. Several tests end with Game.NoScriptErrors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// What the race level does, each from its start as the game starts it.
/// </summary>
public class RaceTests
{
	[Fact]
	public void WaypointsInOrderScoreCheckpointsAndRank() {
		Game.StartRace(26f);
		// The first checkpoint must come within 5 s. Its score, 55 to 59, must match the Score
		// label, and the timer reads 59.
		Assert.True(Game.RunUntil(() => Game.Rank.GetCheckpoints() == 1, 5f));
		Assert.Equal("SCORE " + Game.Rank.GetPlayerScore(), Game.Label("Score"));
		Assert.InRange(Game.Rank.GetPlayerScore(), 55, 59);
		Assert.True(Hands.Find("Checkpoint Effect").activeSelf);
		Assert.Equal("59", Game.Label("Timer"));
		Assert.Equal("RANK 1/3", Game.Label("Position"));
		Game.NoScriptErrors();
	}

	[Fact]
	public void ThreeLapsWinTheRace() {
		Game.StartRace(26f);
		Assert.True(Game.RunUntil(() => Game.Menu.IsGameOver(), 120f));
		Assert.True(Hands.Find("Final Checkpoint Effect").activeSelf);
		// At game over the camera sits on its fourth spot.
		Assert.Equal(Game.Player.GetComponent<ACPlayer>().cameraPositions[3].position, Camera.main.transform.position);
		// 2000 is added to the score at game over. That total is saved as both the level 1 and
		// overall best, with score / 1000 bucks by integer division, so 2057 gives 2.
		int score = Game.Rank.GetPlayerScore() + 2000;
		Assert.True(Game.RunUntil(() => Game.Menu.displayRaceOver, 2f));
		Hands.Run(5.1f);
		Assert.Equal("RACE OVER", Game.Label("Pause Title"));
		Assert.Equal(new[] { "RETRY", "MENU", "NEXT" }, Game.Buttons());
		Assert.Equal(score, ACPrefsManager.GetScore(1));
		Assert.Equal(score, ACPrefsManager.GetScore());
		Assert.Equal(score / 1000, ACPrefsManager.GetBonusBucks());
		Assert.True(ACPrefsManager.IsLevelUnlocked(2));
		// Right Button is the NEXT choice here and loads Level 2.
		Hands.Click(Hands.Find("Right Button"));
		Hands.Run(0.2f);
		Assert.Equal("Level 2", Application.loadedLevelName);
		Game.NoScriptErrors();
	}

	[Fact]
	public void TimerRunningOutEndsTheGame() {
		Game.StartRace(0f);
		// With no checkpoint reached, the 61 s run must end the game. All figures stay at 0, time
		// stops and an interstitial is up, and Right Button retries Level 1.
		Assert.True(Game.RunUntil(() => Game.Menu.IsGameOver(), 61f));
		Hands.Run(5.1f);
		Assert.Equal("GAME OVER", Game.Label("Pause Title"));
		Assert.Equal("SCORE 0 BEST 0 TOTAL 0", Game.Label("Pause Figures").Replace("\n", " "));
		Assert.Equal(new[] { "MENU", "RETRY" }, Game.Buttons());
		Assert.True(Advertisement.isShowing);
		Assert.Equal(0f, Time.timeScale);
		Hands.Click(Hands.Find("Right Button"));
		Hands.Run(0.2f);
		Assert.False(Game.Menu.IsGameOver());
		Assert.Equal("Level 1", Application.loadedLevelName);
	}

	[Fact]
	public void TutorialOpensThePauseMenuOnceAndPauseStopsTime() {
		Hands.StartGame();
		Hands.Click(GameObject.Find("Play Button"));
		Hands.Run(0.1f);
		Assert.Equal("How To Play", Game.Label("Tutorial Title"));
		Assert.True(Hands.Find("Pause Panel").activeSelf);
		// The first play opens the tutorial inside the pause panel, with time and audio paused
		// until Close and Right.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Hands.Click(Hands.Find("Close Button"));
		Hands.Click(Hands.Find("Right Button"));
		Hands.Run(0.1f);
		Assert.False(Hands.Find("Tutorial Popup").activeSelf);
		Assert.False(Hands.Find("Pause Panel").activeSelf);
		Assert.Equal(1f, Time.timeScale);

		Hands.Tap(Game.Button("Pause"));
		Hands.Frame();
		Assert.Equal("PAUSED", Game.Label("Pause Title"));
		Assert.Equal(new[] { "MENU", "RESTART", "RESUME" }, Game.Buttons());
		Assert.Equal(0f, Time.timeScale);
		// Middle Button is RESTART: Level 1 reloads without the tutorial and time runs again.
		Hands.Click(Hands.Find("Middle Button"));
		Hands.Run(0.2f);
		Assert.Equal("Level 1", Application.loadedLevelName);
		Assert.False(Hands.Find("Tutorial Popup").activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AttackHitsTheEnemyBesideThePlayer() {
		Game.StartRace(30f, true);
		// Invincibility keeps enemy hits from ending the test. The score is read just before each
		// tap, so the 10 for a hit and the 50 for the crash are measured from the last attack.
		Game.Rider.invincible = true;
		GameObject enemy = Game.EnemyAlongside();
		ACEnemy rider = enemy.GetComponentInChildren<ACEnemy>();
		UISlider health = rider.m_HealthBar.GetComponent<UISlider>();
		int score = 0;
		Assert.True(Game.RunUntil(() => AttackWhenBeside(enemy, ref score) && health.sliderValue < 1f, 10f));
		// One hit takes the health bar from 1 to 2/3.
		Assert.Equal(2f / 3f, health.sliderValue, 3);
		Assert.Equal(score + 10, Game.Rank.GetPlayerScore());
		Assert.True(Game.RunUntil(() => AttackWhenBeside(enemy, ref score) && rider.HasCrashed(), 20f));
		Assert.Equal(score + 50, Game.Rank.GetPlayerScore());
		Assert.False(rider.m_HealthBar.activeSelf);
		Assert.True(rider.GetComponent<Animation>().IsPlaying("crash"));
		Game.NoScriptErrors();
	}

	// The attack button, pressed whenever the enemy is in reach and the last attack is over.
	static bool AttackWhenBeside(GameObject enemy, ref int score) {
		// 4 is compared with the squared distance, so in reach means under 2 units apart.
		if( (enemy.transform.position - Game.Rider.transform.position).sqrMagnitude < 4f && !Game.Rider.InAction() ) {
			score = Game.Rank.GetPlayerScore();
			Hands.Tap(Game.Button("Attack"));
		}
		// Always true, so each RunUntil using it waits only on its second condition.
		return true;
	}

	[Fact]
	public void TricksScoreAndFillTheBonusBar() {
		Game.StartRace(26f);
		Assert.True(Game.RunUntil(() => Game.Rank.GetCheckpoints() == 1, 5f));
		int score = Game.Rank.GetPlayerScore();
		Hands.Hold(Game.Button("Trick"), true);
		Hands.Run(1f);
		Assert.True(Game.Rider.IsTricking());
		Animation rider = Game.Rider.GetComponent<Animation>();
		Assert.True(rider.IsPlaying("wheelie") || rider.IsPlaying("drift"));
		// Holding Trick for 1 s after the first checkpoint must add 8 to 10 points and fill 0.08
		// to 0.1 of the bonus bar.
		Assert.InRange(Game.Rank.GetPlayerScore() - score, 8, 10);
		Assert.InRange(Game.Slider("Bonus Bar"), 0.08f, 0.1f);
		Game.Rider.testBonusMode = true;
		Hands.Run(0.2f);
		Assert.Equal(1f, Game.Slider("Bonus Bar"));
		Assert.Equal("NO WEAPON SELECTED", Game.Label("Bonus"));
		Hands.Hold(Game.Button("Trick"), false);
		Hands.Frame();
		Assert.False(Game.Rider.IsTricking());
	}

	[Fact]
	public void EnemyHitsKnockTheRiderOffAndItRespawns() {
		Game.StartRace(30f, true);
		Assert.True(Game.RunUntil(() => Game.Slider("Health Bar") < 1f, 20f));
		// Enemy hits cost a life through the ragdoll, and while it lasts the checkpoint timer must
		// not move.
		Assert.True(Game.RunUntil(() => Game.Label("Lives") == "2", 30f));
		Assert.True(Game.Rank.isRagdolling);
		float timer = Game.Rank.m_fCheckpointTime;
		Hands.Run(1f);
		Assert.Equal(timer, Game.Rank.m_fCheckpointTime);
		Assert.True(Game.RunUntil(() => !Game.Rank.isRagdolling, 2.5f));
		Assert.Equal(1f, Game.Slider("Health Bar"));
		// Respawn comes within 2.5 s at the current checkpoint waypoint, compared only in x and z,
		// to one place.
		Vector3 checkpoint = Game.Waypoint(Game.Rank.GetTrackCheckpoint()).transform.position;
		Assert.Equal(checkpoint.x, Game.Player.transform.position.x, 1);
		Assert.Equal(checkpoint.z, Game.Player.transform.position.z, 1);
		Game.NoScriptErrors();
	}

	[Fact]
	public void AFastBodyCrashesTheRiderWhoStandsUpAgain() {
		Game.StartRace(0f, true);
		// With 1 health, a body at speed 20 four units ahead must not crash the rider, which the
		// loop's next check proves. The body at 40 must crash it.
		Game.Rider.setHealth(1);
		foreach( float speed in new float[] { 20f, 40f } ) {
			Assert.False(Game.Rider.HasCrashed());
			GameObject body = Scenes.Make("Body " + speed, null, Game.Player.transform.TransformPoint(new Vector3(0f, 0f, 4f)));
			body.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 2f);
			body.AddComponent<Rigidbody>().velocity = Game.Player.transform.forward * -speed;
			Hands.Run(0.2f);
		}
		Assert.True(Game.Rider.HasCrashed());
		Assert.True(Game.Rider.GetComponent<Animation>().IsPlaying("drive-crash-standup"));
		// While the rider is crashed the drag is 1. Within 0.5 s the rider stands up with full
		// health and drag back to 0.1.
		Assert.Equal(1f, Game.Player.GetComponent<Rigidbody>().drag);
		Assert.True(Game.RunUntil(() => !Game.Rider.HasCrashed(), 0.5f));
		Assert.Equal(1f, Game.Slider("Health Bar"));
		Assert.Equal(0.1f, Game.Player.GetComponent<Rigidbody>().drag);
		Game.NoScriptErrors();
	}

	[Fact]
	public void NitroPickupAndPress() {
		Game.StartRace(26f);
		ACInputButton nitro = Game.Button("Nitro Button");
		// The nitro button shows only once a pickup is collected, within 10 s, and tapping it
		// spends it and hides it again.
		Assert.True(Game.RunUntil(() => nitro.gameObject.activeSelf, 10f));
		Hands.Tap(nitro);
		TempCar car = Game.Player.GetComponent<TempCar>();
		Assert.True(car.IsInNitro());
		Assert.False(nitro.gameObject.activeSelf);
		Assert.True(Hands.Find("Nitro Vision").activeSelf);
		Assert.Equal(Game.Rider.transform, Hands.Find("Nitro Flame").transform.parent);
		Assert.True(Game.Rider.GetComponent<Animation>().IsPlaying("drive-nitro"));
		Assert.Contains(Game.Rider.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.clip.name == "nitro");
		// All nitro effects must be gone 3 s after the tap.
		Hands.Run(3f);
		Assert.False(car.IsInNitro());
		Assert.False(Hands.Find("Nitro Vision").activeSelf);
		Assert.False(Hands.Find("Nitro Flame").activeSelf);
	}

	[Fact]
	public void ItemsHealAddALifeAndMakeInvincibleThenComeBack() {
		Game.StartRace(26f);
		GameObject heart = Hands.Find("Heart");
		Assert.True(Game.RunUntil(() => (heart.transform.position - Game.Player.transform.position).magnitude < 20f, 15f));
		// Two hits drop health to 1/3, so the heart's healing back to 1 shows.
		Game.Rider.OnHit();
		Game.Rider.OnHit();
		Assert.Equal(1f / 3f, Game.Slider("Health Bar"), 3);
		Assert.True(Game.RunUntil(() => !heart.GetComponent<Collider>().enabled, 2f));
		Assert.Equal(1f, Game.Slider("Health Bar"));
		Assert.False(heart.GetComponent<Renderer>().enabled);
		Assert.True(Game.RunUntil(() => Game.Label("Lives") == "4", 5f));
		Assert.True(Game.RunUntil(() => Hands.Find("Invincibility Vision").activeSelf, 5f));
		Assert.True(Game.Rider.IsInvicible());
		// The heart returns, visible and solid, within 2 s, and invincibility may last up to 5 s
		// more.
		Assert.True(Game.RunUntil(() => heart.GetComponent<Renderer>().enabled, 2f));
		Assert.True(heart.GetComponent<Collider>().enabled);
		Assert.True(Game.RunUntil(() => !Game.Rider.IsInvicible(), 5f));
		Assert.False(Hands.Find("Invincibility Vision").activeSelf);
	}

	[Fact]
	public void OpponentsRideTheWaypointsAndCountInTheRank() {
		Game.StartRace(26f);
		Hands.Run(10f);
		foreach( ACComputerControl opponent in Game.Rank.opponents ) {
			// After 10 s each opponent has passed one or two waypoints and the player is still
			// first. With rideSpeed at 0, both opponents must overtake within 10 s.
			Assert.InRange(opponent.GetCurrentWaypoint(), 1, 2);
		}
		Assert.Equal("RANK 1/3", Game.Label("Position"));
		Hands.rideSpeed = 0f;
		Assert.True(Game.RunUntil(() => Game.Label("Position") == "RANK 3/3", 10f));
	}

	[Fact]
	public void CarTriggerStartsTheParkedCar() {
		Game.StartRace(26f);
		GameObject car = Hands.Find("Parked Car");
		Vector3 parked = car.transform.position;
		Assert.True(Game.RunUntil(() => car.GetComponent<ACComputerControl>().isActive, 30f));
		Hands.Run(1f);
		// Once its trigger activates the car, 1 s must move it over 5 units from where it was
		// parked.
		Assert.True((car.transform.position - parked).magnitude > 5f);
	}

	[Fact]
	public void EnemyRiderStuntsAtAStuntTrigger() {
		Game.StartRace(0f);
		Animation rider = Game.Opponent.GetComponentInChildren<ACEnemy>().GetComponent<Animation>();
		Assert.True(Game.RunUntil(() => rider.IsPlaying("wheelie"), 40f));
		// The wheelie must start within 20 units of the stunt trigger.
		Assert.InRange((Game.Opponent.transform.position - Hands.Find("Stunt Trigger").transform.position).magnitude, 0f, 20f);
	}

	[Fact]
	public void PedestrianWalksItsPathAndFallsWhenHit() {
		Game.StartRace(0f);
		GameObject pedestrian = Hands.Find("Pedestrian");
		Assert.True(Game.RunUntil(() => pedestrian.transform.position.z > 15f, 30f));
		Assert.Equal(1f, pedestrian.transform.position.y, 2);
		Assert.True(pedestrian.GetComponentInChildren<Animation>().IsPlaying("walk"));
		// The bike is placed 3 units to the side of the walker and 0.5 below it, then driven at it
		// at 10 units per second. One 0.5 s frame carries it through and swaps the walker for a
		// ragdoll clone.
		Game.Player.transform.position = pedestrian.transform.position + new Vector3(-3f, -0.5f, 0f);
		Game.Player.GetComponent<Rigidbody>().velocity = new Vector3(10f, 0f, 0f);
		Host.Frame(0.5f);
		Assert.False(pedestrian.activeSelf);
		Assert.NotNull(GameObject.Find("Pedestrian Ragdoll(Clone)"));
	}
}
