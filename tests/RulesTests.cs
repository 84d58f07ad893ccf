/*
 * Each test starts a fresh race or game through the Game, Hands and Host helpers, then sets state
 * directly or sends button input. It advances time with Hands.Frame or Hands.Run and asserts on
 * labels, sliders, saved prefs and component state. Several tests write public fields such as
 * playerScore, posi or m_fCheckpointTime before calling the code under test, so each result can be
 * traced from known numbers.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the game rests on, through the race and menu scenes.
/// </summary>
public class RulesTests
{
	[Fact]
	public void RankCountsWaypointsFirstThenDistanceAndAnExactTieGoesToThePlayer() {
		Game.StartRace(0f);
		ranking rank = Game.Rank;
		Transform w0 = Game.Waypoint(0).transform;
		// Putting the second opponent on the player's spot leaves the first opponent's waypoint as
		// the only thing that separates the three riders.
		rank.opponents[1].transform.position = Game.Player.transform.position;
		Game.Opponent.OnTriggerEnter(Game.Waypoint(0));
		rank.whoislead();
		// After the opponent passes waypoint 0 alone, the player ranks second of three.
		Assert.Equal("RANK 2/3", Game.Label("Position"));
		// Once both have passed waypoint 0, the rank falls back to distance past it: 4 units
		// behind 10 gives second place.
		rank.CheckForWaypointTrigger(Game.Waypoint(0));
		Game.Opponent.transform.position = w0.position + w0.forward * 10f;
		Game.Player.transform.position = w0.position + w0.forward * 4f;
		rank.whoislead();
		Assert.Equal(2, rank.GetPlayerPosition());
		// The sideways offset of 2 leaves the forward distance at 10, level with the opponent, and
		// that tie ranks the player first.
		Game.Player.transform.position = w0.position + w0.forward * 10f + w0.right * 2f;
		rank.whoislead();
		Assert.Equal(1, rank.GetPlayerPosition());
	}

	[Fact]
	public void OnlyTheNextWaypointCountsAndOnlyCheckpointsScore() {
		Game.StartRace(0f);
		ranking rank = Game.Rank;
		// Waypoint 1 is skipped while waypoint 0 is still the next one, so the count stays at 0.
		rank.CheckForWaypointTrigger(Game.Waypoint(1));
		Assert.Equal(0, rank.GetCheckpoints());
		rank.m_fCheckpointTime = 42.9f;
		rank.CheckForWaypointTrigger(Game.Waypoint(0));
		// The time left, 42.9, is truncated into the score as 42, and the checkpoint timer refills
		// to 60.
		Assert.Equal(42, rank.GetPlayerScore());
		Assert.Equal(60f, rank.m_fCheckpointTime);
		rank.m_fCheckpointTime = 30f;
		// Waypoint 1 now counts, taking the total to 2, but it is no checkpoint: the score stays
		// 42 and the timer keeps 30.
		rank.CheckForWaypointTrigger(Game.Waypoint(1));
		Assert.Equal(2, rank.GetCheckpoints());
		Assert.Equal(42, rank.GetPlayerScore());
		Assert.Equal(30f, rank.m_fCheckpointTime);
	}

	[Fact]
	public void WinScreenAddsThePlaceBonusKeepsTheBestAndUnlocksOnFirstPlaceOnce() {
		Game.StartRace(0f);
		ranking rank = Game.Rank;
		rank.playerScore = 1450;
		rank.posi = 2;
		Game.Menu.CalculateWinScreen();
		// A score of 1450 in second place saves 2450, so second place adds 1000 and gives 2 bonus
		// bucks but no unlock.
		Assert.Equal(2450, ACPrefsManager.GetScore(1));
		Assert.Equal(2, ACPrefsManager.GetBonusBucks());
		Assert.False(ACPrefsManager.IsLevelUnlocked(2));
		Assert.Contains("NEW BEST SCORE!", Game.Label("Pause Figures"));
		rank.playerScore = 100;
		rank.posi = 1;
		// A score of 100 in first place gives 2100, so first place adds 2000. The best for level 1
		// stays 2450, and the total 4550 adds the new race to it.
		Game.Menu.CalculateWinScreen();
		Assert.Equal(2450, ACPrefsManager.GetScore(1));
		Assert.Equal(4550, ACPrefsManager.GetScore());
		Assert.Equal(4, ACPrefsManager.GetBonusBucks());
		Assert.True(ACPrefsManager.IsLevelUnlocked(2));
		Assert.Equal("SCORE 2100\nBEST 2450\nTOTAL 4550\nNEXT LEVEL UNLOCKED!", Game.Label("Pause Figures"));
		rank.posi = 3;
		// Third place adds no place bonus and no bucks: the total rises only by the raw 100.
		Game.Menu.CalculateWinScreen();
		Assert.Equal(4650, ACPrefsManager.GetScore());
		Assert.Equal(4, ACPrefsManager.GetBonusBucks());
		rank.posi = 1;
		Game.Menu.CalculateWinScreen();
		// Level 2 is already unlocked, so a second win does not announce it again.
		Assert.DoesNotContain("UNLOCKED", Game.Label("Pause Figures"));
	}

	[Fact]
	public void TheLastLifeEndsTheGame() {
		Game.StartRace(0f);
		// The race starts with three lives: two losses keep the game going and the third ends it.
		Game.Rank.decLives();
		Game.Rank.decLives();
		Assert.False(Game.Menu.IsGameOver());
		Game.Rank.decLives();
		Assert.True(Game.Menu.IsGameOver());
		Assert.Equal("0", Game.Label("Lives"));
		Assert.Equal("GAME OVER", Game.Label("Pause Title"));
	}

	[Fact]
	public void TrickPingPongsInsideItsLoopWindow() {
		Game.StartRace(26f);
		AnimationState wheelie = Game.Rider.GetComponent<Animation>()["wheelie"];
		Hands.Hold(Game.Button("Trick"), true);
		// Holding Trick plays the wheelie clip until it runs backwards, which marks the start of
		// the ping-pong loop.
		Assert.True(Game.RunUntil(() => wheelie.speed < 0f, 2f));
		float low = 2f, high = 0f;
		for( int frame = 0; frame < 60; frame++ ) {
			Hands.Frame();
			low = Mathf.Min(low, wheelie.time);
			high = Mathf.Max(high, wheelie.time);
		}
		Assert.True(Game.Rider.IsTricking());
		// Over 60 frames, the clip time stays between about 0.5 and 1.0 while the button is held.
		Assert.InRange(low, 0.45f, 0.55f);
		Assert.InRange(high, 0.95f, 1.05f);
	}

	[Fact]
	public void AFullBonusBarSwingsTheSelectedWeaponUntilTheWindowCloses() {
		Game.StartRace(26f);
		// The weapon choice is read from prefs, so it must be set before Attack is pressed. Weapon
		// 1 swings the right-hand weapon.
		PlayerPrefs.SetInt("selectedWeapon", 1);
		Game.Rider.testBonusMode = true;
		Hands.Hold(Game.Button("Trick"), true);
		Assert.True(Game.RunUntil(() => Game.Slider("Bonus Bar") == 1f, 1f));
		Hands.Hold(Game.Button("Trick"), false);
		Hands.Frame();
		// Once the bar is full and Trick is released, the Bonus label shows 9.
		Assert.Equal("9", Game.Label("Bonus"));
		Hands.Tap(Game.Button("Attack"));
		GameObject weapon = Hands.Find("Right Weapon");
		Assert.True(weapon.GetComponent<Animation>().IsPlaying("swing"));
		Assert.True(weapon.GetComponent<Renderer>().enabled);
		Assert.True(Game.Rider.GetComponent<Animation>().IsPlaying("weapon-right"));
		Assert.True(Game.Rider.InBonusMode());
		// The swing window and bonus mode close after one second, which hides the weapon.
		Hands.Run(1f);
		Assert.False(weapon.GetComponent<Renderer>().enabled);
		Assert.False(Game.Rider.InBonusMode());
		// After nine more seconds the bar has drained to 0 and the Bonus label is empty.
		Hands.Run(9f);
		Assert.Equal(0f, Game.Slider("Bonus Bar"));
		Assert.Equal(string.Empty, Game.Label("Bonus"));
	}

	[Fact]
	public void EnemyRiderTakesHitsCrashesAndRespawnsWhileRespawnsAreLeft() {
		Game.StartRace(0f);
		ACEnemy enemy = Game.Opponent.GetComponentInChildren<ACEnemy>();
		Animation clips = enemy.GetComponent<Animation>();
		UISlider bar = enemy.m_HealthBar.GetComponent<UISlider>();
		// Each hit plays the next clip in turn, and the third one crashes the enemy and hides its
		// health bar.
		foreach( string clip in new string[] { "drive-hit1", "drive-hit2", "crash" } ) {
			enemy.OnHit();
			Assert.True(clips.IsPlaying(clip));
		}
		Assert.True(enemy.HasCrashed());
		Assert.False(enemy.m_HealthBar.activeSelf);
		// The enemy respawns within 5.1 seconds with full health.
		Hands.Run(5.1f);
		Assert.False(enemy.HasCrashed());
		Assert.Equal(1f, bar.sliderValue);
		enemy.OnInstaKill();
		// An insta-kill plays the crash clip at double speed, and the enemy is back within 2.6
		// seconds.
		Assert.Equal(2f, clips["crash"].speed);
		Hands.Run(2.6f);
		Assert.False(enemy.HasCrashed());
		enemy.OnInstaKill();
		// After the second insta-kill the enemy is still down six seconds later, so no respawn is
		// left.
		Hands.Run(6f);
		Assert.True(enemy.HasCrashed());
	}

	[Fact]
	public void RidersWhoMeetFastStayDownForTheirCrashTime() {
		Game.StartRace(0f);
		ACEnemy enemy = Game.Opponent.GetComponentInChildren<ACEnemy>();
		ACEnemy other = Game.Rank.opponents[1].GetComponentInChildren<ACEnemy>();
		// A relative speed of 31 along z is enough to crash both riders in the collision.
		enemy.OnCollisionEnter(new Collision { rigidbody = other.transform.parent.GetComponent<Rigidbody>(), relativeVelocity = new Vector3(0f, 0f, 31f) });
		Hands.Run(4.9f);
		Assert.True(enemy.HasCrashed());
		Assert.True(other.HasCrashed());
		// Both stay down through 4.9 seconds and are up again by 5.1.
		Hands.Run(0.2f);
		Assert.False(enemy.HasCrashed());
	}

	[Fact]
	public void AKnockOffByAHitKeepsItsCrashSound() {
		Game.StartRace(0f);
		// With health at 1, a single hit knocks the rider off into the ragdoll.
		Game.Rider.setHealth(1);
		Game.Rider.OnHit();
		Hands.Frame();
		Assert.True(Game.Rank.isRagdolling);
		// The crash sound must still be playing one frame after the knock-off.
		Assert.Contains(Game.Rider.GetComponentsInChildren<AudioSource>(), source => source.isPlaying && source.clip.name == "crash");
	}

	[Fact]
	public void UpgradesStopAtTheCapAndResetRefundsOnlyWhatIsNotConfirmed() {
		Hands.StartGame();
		ACPrefsManager.SetBonusBucks(10);
		GameObject upgrade = Hands.Find("Upgrade Screen");
		upgrade.SetActive(true);
		// Starting from 10 bucks, each click costs 1 and raises Engine by 0.1. Eight clicks take
		// it from 0.2 to the cap of 1.0, and the other two are refused, leaving 2 bucks.
		for( int click = 0; click < 10; click++ ) {
			upgrade.SendMessage("OnClickEngine");
		}
		Assert.Equal(2, ACPrefsManager.GetBonusBucks());
		Assert.Equal(1f, Game.Slider("Engine"));
		upgrade.SendMessage("OnClickReset");
		Assert.Equal(10, ACPrefsManager.GetBonusBucks());
		Assert.Equal(0.2f, Game.Slider("Engine"));
		for( int click = 0; click < 3; click++ ) {
			upgrade.SendMessage("OnClickEngine");
		}
		// Confirming fixes the three clicks at 0.5 for 3 bucks. The next five clicks reach the
		// cap, reset refunds only those five and returns the bar to 0.5.
		upgrade.SendMessage("OnClickConfirm");
		for( int click = 0; click < 10; click++ ) {
			upgrade.SendMessage("OnClickEngine");
		}
		Assert.Equal(2, ACPrefsManager.GetBonusBucks());
		upgrade.SendMessage("OnClickReset");
		Assert.Equal(7, ACPrefsManager.GetBonusBucks());
		Assert.Equal(0.5f, Game.Slider("Engine"));
	}

	[Fact]
	public void MissingSavesReadAsTheirDefaults() {
		Host.Reset();
		// Reading the score on an empty save writes its key, so HasKey is true afterwards.
		Assert.Equal(0, ACPrefsManager.GetScore());
		Assert.True(PlayerPrefs.HasKey("94839256"));
		Assert.Equal(0, ACPrefsManager.GetScore(3));
		Assert.Equal(0, ACPrefsManager.GetBonusBucks());
		Assert.Equal(161, PlayerPrefs.GetInt("30459812"));
		Assert.False(ACPrefsManager.IsLevelUnlocked(2));
		Assert.False(ACPrefsManager.GetFullVersion());
		Assert.False(ACPrefsManager.GetItemPurchased("helmet"));
		Assert.False(ACPrefsManager.HasRiderStat(0, 1));
		// Missing stat entries read as the fixed values -5 and -11, not as 0.
		Assert.Equal(-5, ACPrefsManager.GetRiderStat(0, 1));
		Assert.Equal(-11, ACPrefsManager.GetBikeStat(0, 1, 1));
		Assert.Equal(0, AllStatsManager.GetOffense());
		Assert.False(ACPrefsManager.GetInitialBikeBucksAdded());
		ACPrefsManager.SetInitialBikeBucksAdded(true);
		Assert.True(ACPrefsManager.GetInitialBikeBucksAdded());
	}

	[Fact]
	public void TheStoreLetsOnlyTheApprovedPurchaseThroughAndRestoresOnlyOnApple() {
		Hands.StartGame();
		string sku = Globals.GetSkus()[0];
		// Only the purchase approved here grants the full version. After DeleteAll the same SKU is
		// not approved, and an unknown SKU grants nothing.
		UnityPurchasing.ApproveNextPurchaseForTest();
		Purchaser.Instance.PurchaseProduct(sku);
		Assert.True(ACPrefsManager.GetFullVersion());
		PlayerPrefs.DeleteAll();
		Purchaser.Instance.PurchaseProduct(sku);
		Assert.False(ACPrefsManager.GetFullVersion());
		Purchaser.Instance.PurchaseProduct("unknown");
		Assert.False(ACPrefsManager.GetFullVersion());

		// Console output is captured so the restore log can be checked. The finally block puts the
		// old writer back even if a call throws.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			Purchaser.Instance.RestorePurchases();
			Host.platform = RuntimePlatform.IPhonePlayer;
			Purchaser.Instance.RestorePurchases();
		}
		finally {
			Console.SetOut(console);
		}
		// On the Linux player, restore reports that the platform is unsupported. On iPhone it
		// continues, yet it still grants nothing once prefs are cleared.
		Assert.Contains("Not supported on this platform. Current = LinuxPlayer", log.ToString());
		Assert.Contains("RestorePurchases continuing: True", log.ToString());
		Assert.False(ACPrefsManager.GetFullVersion());
	}

	[Fact]
	public void TutorialShowsAgainOnlyWhenForced() {
		Game.StartRace(0f);
		// Without the force flag the tutorial is not shown.
		Assert.False(Globals.ShowTutorial("LevelTutorial", "How To Play", "", false));
		Game.Menu.ShowTutorial(true);
		Assert.True(Hands.Find("Tutorial Popup").activeSelf);
		// After one frame with the forced popup open, the menu is still active.
		Hands.Frame();
		Assert.True(Game.Menu.IsActive());
	}

	[Fact]
	public void RiderStatsSetHitPointsAndAttackSpeed() {
		Hands.StartGame();
		// Rider stat 3 set to 4 gives punch-left a speed of 4. Rider stat 1 set to 5 leaves the
		// health bar at 0.8 after one hit.
		ACPrefsManager.SetRiderStat(0, 1, 5);
		ACPrefsManager.SetRiderStat(0, 3, 4);
		Hands.Click(GameObject.Find("Play Button"));
		Hands.Run(0.1f);
		Assert.Equal(4f, Game.Rider.GetComponent<Animation>()["punch-left"].speed);
		Game.Rider.OnHit();
		Assert.Equal(0.8f, Game.Slider("Health Bar"), 3);
	}

	[Fact]
	public void OpponentBehindThePlayerRidesAtTheCatchUpSpeed() {
		Game.StartRace(0f);
		ACComputerControl opponent = Game.Opponent;
		Hands.Run(5f);
		Vector3 before = opponent.transform.position;
		Hands.Run(1f);
		// The opponent first covers 20 units in one second. Once the player has passed four
		// waypoints and leads, it covers 24.
		Assert.Equal(20f, (opponent.transform.position - before).magnitude, 0);
		for( int k = 0; k < 4; k++ ) {
			Game.Rank.CheckForWaypointTrigger(Game.Waypoint(k));
		}
		Hands.Run(1f);
		before = opponent.transform.position;
		Hands.Run(1f);
		Assert.Equal(24f, (opponent.transform.position - before).magnitude, 0);
	}

	[Fact]
	public void CrashedAttackerCoastsWithGrowingDrag() {
		Game.StartRace(30f, true);
		// Invincibility keeps the player riding while the enemy alongside is killed.
		Game.Rider.invincible = true;
		GameObject enemy = Game.EnemyAlongside();
		enemy.GetComponentInChildren<ACEnemy>().OnInstaKill();
		Hands.Frame();
		Rigidbody body = enemy.GetComponent<Rigidbody>();
		// The crashed enemy keeps moving faster than 20 right after the kill.
		Assert.True(body.velocity.magnitude > 20f);
		Hands.Run(0.5f);
		// Its drag grows over time and reaches 1 by two seconds, and the player no longer holds it
		// as a left or right enemy.
		Assert.InRange(body.drag, 0.2f, 0.99f);
		Hands.Run(1.5f);
		Assert.Equal(1f, body.drag);
		Assert.Null(Game.Player.GetComponent<ACPlayer>().leftEnemy ?? Game.Player.GetComponent<ACPlayer>().rightEnemy);
	}

	[Fact]
	public void OpponentsBreakOffWhileThePlayerIsInNitro() {
		Game.StartRace(30f, true);
		Game.Rider.invincible = true;
		Game.EnemyAlongside();
		// Entering the nitro trigger gives the charge that the Nitro button spends.
		Game.Player.SendMessage("OnTriggerEnter", Hands.Find("Nitro").GetComponent<Collider>());
		Hands.Tap(Game.Button("Nitro Button"));
		ACPlayer player = Game.Player.GetComponent<ACPlayer>();
		Hands.Run(2f);
		Assert.True(Game.Player.GetComponent<TempCar>().IsInNitro());
		// After two seconds in nitro, no enemy is alongside on either side.
		Assert.Null(player.leftEnemy ?? player.rightEnemy);
	}
}
