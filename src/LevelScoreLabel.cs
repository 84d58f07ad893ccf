/*
 * On each enable, shows the best score stored for the saved level, defaulting to level 1.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class LevelScoreLabel : MonoBehaviour {

	public void OnEnable() {
		int selectedLevel = PlayerPrefs.GetInt("selectedLevel", 1);
		UILabel uiLabel = gameObject.GetComponent<UILabel>();
		uiLabel.text = "BEST SCORE:\n" + ACPrefsManager.GetScore(selectedLevel);
	}
	
}
