using UnityEngine;

/// <summary>
/// Loads "Level N", N the saved selectedLevel. pauseMenu adds it to a button once it is clicked,
/// so it loads on Start; a menu button holds it disabled and loads on its click.
/// </summary>
public class LoadSelectedLevel : MonoBehaviour
{
	public void Start() {
		OnClick();
	}
	
	public void OnClick() {
		Application.LoadLevel("Level " + PlayerPrefs.GetInt("selectedLevel", 1));
	}
}
