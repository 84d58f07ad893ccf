/*
 * Keeps one level screen active and stores the chosen level in PlayerPrefs under "selectedLevel".
 * Start saves this instance in a static field that the static methods use, so they need Start to
 * have run first. Level numbers are 1-based positions in levelScreens.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	private static LevelManager levelManager;
	public GameObject[] levelScreens;
	public int totalLevels;
	
	/// <summary>
	/// The menu opens on the saved level's screen, level 1 when none is saved.
	/// </summary>
	public void Start() {
		levelManager = this;
		SelectLevel(PlayerPrefs.GetInt("selectedLevel", 1), System.Array.Find(levelScreens, screen => screen.activeSelf));
	}
	
	public static void SelectLevel(int selectedLevel, GameObject currentScreen) {
		PlayerPrefs.SetInt("selectedLevel", selectedLevel);
		// Level n uses levelScreens[n - 1]; when that screen is already current, nothing is
		// toggled.
		GameObject nextScreen = levelManager.levelScreens[selectedLevel - 1];
		if (currentScreen != nextScreen) {
			nextScreen.SetActive(true);
			currentScreen.SetActive(false);
		}
	}

	public static void SelectNextLevel(int selectedLevel, GameObject currentScreen) {
		selectedLevel++;
		// Wraps to level 1 after the last level.
		if (selectedLevel > levelManager.levelScreens.Length) {
			selectedLevel = 1;
		}
		SelectLevel(selectedLevel, currentScreen);
	}
	public static void SelectPreviousLevel(int selectedLevel, GameObject currentScreen) {
		selectedLevel--;
		if (selectedLevel < 1) {
			selectedLevel = levelManager.totalLevels;
		}
		SelectLevel(selectedLevel, currentScreen);
	}
}
