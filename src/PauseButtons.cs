using UnityEngine;

/// <summary>
/// The panel over the race for pause, win and game over: a title, the figures, and three buttons
/// whose captions follow what pauseMenu does with each of them.
/// </summary>
public class PauseButtons : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel figuresLabel;
	public PauseMenuButton leftButton;
	public PauseMenuButton middleButton;
	public PauseMenuButton rightButton;
	
	public void ShowPause() {
		Show("PAUSED", string.Empty, "MENU", "RESTART", "RESUME");
	}
	
	public void ShowWin(int score, int oldBest, int total, bool topScore, bool firstPlace) {
		string figures = "SCORE " + score + "\nBEST " + (topScore ? score : oldBest) + "\nTOTAL " + total;
		if( topScore ) {
			figures += "\nNEW BEST SCORE!";
		}
		if( firstPlace ) {
			figures += "\nNEXT LEVEL UNLOCKED!";
		}
		// The last scene in the build has no next level, so NEXT stays hidden there.
		Show("RACE OVER", figures, "RETRY", "MENU", Application.loadedLevel < Application.levelCount - 1 ? "NEXT" : string.Empty);
	}
	
	/// <summary>
	/// Game over has no middle button.
	/// </summary>
	public void ShowGameOver(int score, int levelBest, int total) {
		Show("GAME OVER", "SCORE " + score + "\nBEST " + levelBest + "\nTOTAL " + total, "MENU", string.Empty, "RETRY");
	}
	
	/// <summary>
	/// The buttons hide while an ad is up, so that it can't be clicked through.
	/// </summary>
	public void HideButtonsOnAd() {
		SetButtonsActive(false);
	}
	
	public void ShowButtonsOnAd() {
		SetButtonsActive(true);
	}
	
	private void Show(string title, string figures, string left, string middle, string right) {
		titleLabel.text = title;
		figuresLabel.text = figures;
		leftButton.label.text = left;
		middleButton.label.text = middle;
		rightButton.label.text = right;
		SetButtonsActive(true);
	}
	
	// A button without a caption has no use on this screen and stays hidden.
	private void SetButtonsActive(bool active) {
		foreach( PauseMenuButton button in new PauseMenuButton[] { leftButton, middleButton, rightButton } ) {
			button.gameObject.SetActive(active && button.label.text != string.Empty);
		}
	}
}
