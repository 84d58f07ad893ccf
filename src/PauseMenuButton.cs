using UnityEngine;

/// <summary>
/// A button of the pause panel: NGUI's OnClick marks it and pauseMenu polls IsClicked.
/// </summary>
public class PauseMenuButton : MonoBehaviour
{
	public UILabel label;
	private bool clicked = false;
	
	public void OnClick() {
		clicked = true;
	}
	
	/// <summary>
	/// True once per click.
	/// </summary>
	public bool IsClicked() {
		bool wasClicked = clicked;
		clicked = false;
		return wasClicked;
	}
}
