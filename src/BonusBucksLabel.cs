/*
 * Shows the current bonus bucks balance on the attached label, refreshed every fixed-update step.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class BonusBucksLabel : MonoBehaviour {

	private UILabel uiLabel;

	public void Start() {
		uiLabel = gameObject.GetComponent<UILabel>();
	}

	public void FixedUpdate () {
		uiLabel.text = ACPrefsManager.GetBonusBucks().ToString();
	}
}
