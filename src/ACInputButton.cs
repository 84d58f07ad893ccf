using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One of ACInput's on-screen buttons. Once a frame every touch and the mouse are cast from the
/// camera that draws the buttons onto their colliders.
/// </summary>
public class ACInputButton : MonoBehaviour
{
	private static List<ACInputButton> pressed = new List<ACInputButton>();
	private static List<ACInputButton> clicked = new List<ACInputButton>();
	private static int raycastFrame = -1;

	/// <summary>
	/// Runs once per frame however often it is called. A touch or mouse button held over a button
	/// presses it; released over it, it clicks it.
	/// </summary>
	public static void UpdateRaycast() {
		if( raycastFrame == Time.frameCount ) {
			return;
		}
		raycastFrame = Time.frameCount;
		pressed.Clear();
		clicked.Clear();
		
		foreach( ACInputButton button in FindObjectsOfType(typeof(ACInputButton)) ) {
			foreach( Touch touch in Input.touches ) {
				if( touch.phase == TouchPhase.Ended ) {
					button.Cast(touch.position, clicked);
				}
				else if( touch.phase != TouchPhase.Canceled ) {
					button.Cast(touch.position, pressed);
				}
			}
			if( Input.GetMouseButton(0) ) {
				button.Cast(Input.mousePosition, pressed);
			}
			if( Input.GetMouseButtonUp(0) ) {
				button.Cast(Input.mousePosition, clicked);
			}
		}
	}
	
	public static void Clear() {
		pressed.Clear();
		clicked.Clear();
		raycastFrame = -1;
	}
	
	public bool BeingPressed() {
		return pressed.Contains(this);
	}
	
	public bool WasClicked() {
		return clicked.Contains(this);
	}
	
	/// <summary>
	/// The buttons sit under the camera that draws them, and only that camera's ray counts.
	/// </summary>
	private void Cast(Vector3 screenPosition, List<ACInputButton> hits) {
		for( Transform t = transform; t != null; t = t.parent ) {
			Camera uiCamera = t.GetComponent<Camera>();
			if( uiCamera != null ) {
				RaycastHit hit;
				if( Physics.Raycast(uiCamera.ScreenPointToRay(screenPosition), out hit, uiCamera.farClipPlane, 1 << gameObject.layer) && hit.collider.gameObject == gameObject ) {
					hits.Add(this);
				}
				return;
			}
		}
	}
}
