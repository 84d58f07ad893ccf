/*
 * A click deactivates the assigned object, closing that menu.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Disable Menu")]
public class DisableMenu : MonoBehaviour {

	public GameObject currentObject;
	
	public void OnClick() {
		currentObject.SetActive(false);
	}

}
