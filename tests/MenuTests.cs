/*
 * Each test opens the menu or a race, then changes saved progress through ACPrefsManager or uses
 * the upgrade screen, level select, store and ad calls. It then checks the raw PlayerPrefs,
 * labels, active screens, ad state and loaded level. Store results depend on UnityPurchasing: a
 * purchase goes through only right after ApproveNextPurchaseForTest.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// What the menu does, the saved progress and the store.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Activates the upgrade screen directly, without any menu button, and hands it back so tests
	/// can SendMessage its click handlers.
	/// </summary>
	static GameObject OpenUpgrades() {
		GameObject upgrade = Hands.Find("Upgrade Screen");
		upgrade.SetActive(true);
		return upgrade;
	}

	[Fact]
	public void SavedProgressIsScrambledAndReadBack() {
		Hands.StartGame();
		ACPrefsManager.SetScore(100);
		ACPrefsManager.SetScore(1, 2450);
		ACPrefsManager.SetBonusBucks(4);
		ACPrefsManager.SetRiderStat(0, 3, 4);
		ACPrefsManager.SetBikeStat(0, 1, 2, 5);
		ACPrefsManager.SetLevelUnlocked(2, true);
		ACPrefsManager.SetItemPurchased("helmet", true);
		Assert.Equal(861, PlayerPrefs.GetInt("94839256"));
		// Level 1's score of 2450 is stored as (2450 + 23) * 11 = 27203, while the reads below
		// must give back the plain values.
		Assert.Equal((2450 + 23) * 11, PlayerPrefs.GetInt("231445671"));
		Assert.Equal(157, PlayerPrefs.GetInt("765441322"));
		Assert.Equal(100, ACPrefsManager.GetScore());
		Assert.Equal(4, ACPrefsManager.GetRiderStat(0, 3));
		Assert.Equal(5, ACPrefsManager.GetBikeStat(0, 1, 2));
		Assert.True(ACPrefsManager.IsLevelUnlocked(2));
		Assert.True(ACPrefsManager.GetItemPurchased("helmet"));
		Host.Load(0);
		Hands.Run(0.1f);
		// After reloading scene 0 the menu shows the level 1 best of 2450, not the overall 100.
		Assert.Equal("BEST SCORE:\n2450", Game.Label("Best Score"));
		Assert.Equal("4", Game.Label("Global Bonus Bucks"));
	}

	[Fact]
	public void UpgradesSpendBucksAndConfirmedOnesSpeedUpOpponents() {
		Hands.StartGame();
		ACPrefsManager.SetBonusBucks(2);
		GameObject upgrade = OpenUpgrades();
		// With two bucks, the engine buy costs one and raises the slider from 0.2 to 0.3, and it
		// is confirmed. The nitro buy spends the last buck but is left unconfirmed, so Back
		// refunds it and stores only the engine stat.
		Assert.Equal(0.2f, Game.Slider("Engine"));
		upgrade.SendMessage("OnClickEngine");
		Assert.Equal(1, ACPrefsManager.GetBonusBucks());
		Assert.Equal(0.3f, Game.Slider("Engine"));
		upgrade.SendMessage("OnClickConfirm");
		upgrade.SendMessage("OnClickNitro");
		Assert.Equal(0, ACPrefsManager.GetBonusBucks());
		Hands.Click(Hands.Find("Back Button"));
		Assert.Equal(1, ACPrefsManager.GetBonusBucks());
		Assert.Equal(1, ACPrefsManager.GetBikeStat(0, 1, 1));
		Assert.Equal(0, ACPrefsManager.GetBikeStat(0, 1, 2));
		Assert.Equal(3, AllStatsManager.GetEngine());
		Hands.Click(GameObject.Find("Play Button"));
		Hands.Run(0.1f);
		// With that engine level the opponent's speed ahead must be 20 * 1.09 = 21.8, to three
		// places.
		Assert.Equal(20f * 1.09f, Game.Opponent.waypointMaxSpeedAhead, 3);
	}

	[Fact]
	public void LevelSelectSwapsScreensAndShowsEachBest() {
		Hands.StartGame();
		ACPrefsManager.SetScore(2, 1234);
		GameObject first = Hands.Find("Level 1 Screen"), second = Hands.Find("Level 2 Screen");
		LevelManager.SelectLevel(2, first);
		Assert.True(second.activeSelf);
		Assert.False(first.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("selectedLevel"));
		Assert.Equal("BEST SCORE:\n1234", second.GetComponentInChildren<LevelScoreLabel>().GetComponent<UILabel>().text);
		LevelManager.SelectPreviousLevel(2, second);
		Assert.True(first.activeSelf);
		// Previous from level 1 wraps round to level 2 and saves it.
		LevelManager.SelectPreviousLevel(1, first);
		Assert.True(second.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("selectedLevel"));
	}

	[Fact]
	public void BonusBucksScreenHidesTheMenuBehindItAndRestoresIt() {
		Hands.StartGame();
		ACPrefsManager.SetBonusBucks(3);
		Hands.Run(0.1f);
		Assert.Equal("3", Game.Label("Global Bonus Bucks"));
		OpenUpgrades();
		Assert.False(Hands.Find("Level 1 Screen").activeSelf);
		Assert.False(Hands.Find("Bikes Fighting").activeSelf);
		Assert.False(Hands.Find("Global Bonus Bucks").activeSelf);
		Hands.Click(Hands.Find("Back Button"));
		Assert.False(Hands.Find("Upgrade Screen").activeSelf);
		Assert.True(Hands.Find("Level 1 Screen").activeSelf);
		Assert.True(Hands.Find("Bikes Fighting").activeSelf);
		// Back restores the level screen and the fighting bikes, but the bucks label stays hidden.
		Assert.False(Hands.Find("Global Bonus Bucks").activeSelf);
	}

	[Fact]
	public void MenuButtonsResizeHideAdsAndStayOnThisStore() {
		Hands.StartGame();
		GameObject unlock = Hands.Find("Unlock Button");
		Vector3 size = unlock.transform.localScale;
		unlock.SendMessage("OnPress", true);
		// Pressing shrinks the button to 0.98 in x and y, and releasing restores its size. Unpaid,
		// it stays active across a frame.
		Assert.Equal(new Vector3(0.98f, 0.98f, 1f), unlock.transform.localScale);
		unlock.SendMessage("OnPress", false);
		Assert.Equal(size, unlock.transform.localScale);
		Assert.True(unlock.activeSelf);
		Hands.Frame();
		Assert.True(unlock.activeSelf);
		Globals.showAds();
		Hands.Click(GameObject.Find("Play Button"));
		// Even after showAds, loading the race leaves the banner hidden.
		Assert.False(Advertisement.Banner.isShowing);
	}

	[Fact]
	public void FullVersionIsUnpaidUntilTheStoreTakesThePayment() {
		Hands.StartGame();
		string sku = Globals.GetSkus()[0];
		Assert.Equal("rsfreloadedfullversion.google", sku);
		Purchaser.Instance.PurchaseProduct(sku);
		Hands.Frame();
		// Without ApproveNextPurchaseForTest the purchase is declined, so the full version stays
		// unpaid, the button stays and the price string is empty.
		Assert.False(ACPrefsManager.GetFullVersion());
		Assert.True(Hands.Find("Unlock Button").activeSelf);
		Assert.Equal(string.Empty, Purchaser.Instance.GetPriceString(sku));
		UnityPurchasing.ApproveNextPurchaseForTest();
		Purchaser.Instance.PurchaseProduct(sku);
		// This is read before any frame passes, so the full version must be set during
		// PurchaseProduct itself. The button hides on the next frame.
		Assert.True(ACPrefsManager.GetFullVersion());
		Hands.Frame();
		Assert.False(Hands.Find("Unlock Button").activeSelf);
	}

	[Fact]
	public void BannerOnPauseAndEndScreensInterstitialUnlessOwned() {
		Game.StartRace(0f);
		Assert.False(Advertisement.Banner.isShowing);
		Hands.Tap(Game.Button("Pause"));
		Hands.Frame();
		Assert.True(Advertisement.Banner.isShowing);
		Hands.Click(Hands.Find("Right Button"));
		Hands.Frame();
		Assert.False(Advertisement.Banner.isShowing);
		Assert.False(Advertisement.isShowing);
		// A checkpoint time of 0.1 s runs out within the 0.2 s run, giving game over with an
		// interstitial and the banner.
		Game.Rank.m_fCheckpointTime = 0.1f;
		Hands.Run(0.2f);
		Assert.True(Advertisement.isShowing);
		Assert.True(Advertisement.Banner.isShowing);

		Game.StartRace(0f);
		// In the second race, owning the full version ends the game without an interstitial.
		UnityPurchasing.ApproveNextPurchaseForTest();
		Purchaser.Instance.PurchaseProduct(Globals.GetSkus()[0]);
		Game.Rank.m_fCheckpointTime = 0.1f;
		Hands.Run(0.2f);
		Assert.True(Game.Menu.IsGameOver());
		Assert.False(Advertisement.isShowing);
	}

	[Fact]
	public void MenuIsSceneZeroAndPlayLoadsTheSelectedLevel() {
		Hands.StartGame();
		Assert.Equal("Menu", Application.loadedLevelName);
		LevelManager.SelectLevel(2, Hands.Find("Level 1 Screen"));
		Hands.Click(GameObject.Find("Play Button"));
		Hands.Run(0.1f);
		Assert.Equal("Level 2", Application.loadedLevelName);
		// Close then Left from the level must return to scene 0 with time at normal speed.
		Hands.Click(Hands.Find("Close Button"));
		Hands.Click(Hands.Find("Left Button"));
		Hands.Run(0.1f);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1f, Time.timeScale);
	}
}
