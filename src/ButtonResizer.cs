using UnityEngine;

public class ButtonResizer : MonoBehaviour {

	private Vector3 normalSize;
	private Vector3 changedSize;

	public float clickedSizePercent = 0.98f;
	
	/// <summary>
	/// The normal scale is captured on each enable. Only x and y shrink, so the default 0.98 gives
	/// 98% width and height.
	/// </summary>
	public void OnEnable() {
		normalSize = gameObject.transform.localScale;
		changedSize = new Vector3(normalSize.x * clickedSizePercent, normalSize.y * clickedSizePercent, normalSize.z);
	}

	// A button disabled while held down gets its normal size back, so the next enable captures it.
	public void OnDisable() {
		gameObject.transform.localScale = normalSize;
	}

	public void OnPress(bool pressed) {
		if (pressed) {
			gameObject.transform.localScale = changedSize;
		} else {
			gameObject.transform.localScale = normalSize;
		}
	}
}
