/*
 * While enabled, hides the other visible screen under the camera object, the fighting bikes and
 * the global bonus bucks object, then brings the screen and bikes back on disable. The last active
 * child whose name lacks "Global" is remembered, and the bikes return to the active state they
 * had.
 */
using UnityEngine;

public class BonusBucksMenuSaver : MonoBehaviour {

	public GameObject cameraObject;
	public GameObject bikesFighting;
	private GameObject lastScreen;
	private bool areBikesFighting = false;

	public GameObject globalBonusBucks;

	public void OnEnable() {
		foreach (Transform child in cameraObject.transform) {
			if (child.gameObject.activeInHierarchy && !child.name.Contains("Global")) {
				lastScreen = child.gameObject;
			}
		}

		if (lastScreen != null) {
			lastScreen.SetActive(false);
		}

		if (bikesFighting != null) {
			areBikesFighting = bikesFighting.activeInHierarchy;
			bikesFighting.SetActive(false);
		}
		globalBonusBucks.SetActive(false);
	}

	public void OnDisable() {
		if (lastScreen != null) {
			lastScreen.SetActive(true);
		}

		if (bikesFighting != null) {
			bikesFighting.SetActive(areBikesFighting);
		}
	}
}
