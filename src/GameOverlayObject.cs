using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The race HUD: score, timer, rank and bonus labels, the pause panel, the tutorial popup and the
/// screen effects.
/// </summary>
public class GameOverlayObject : MonoBehaviour
{
	public UILabel scoreLabel;
	public UILabel timerLabel;
	public UILabel positionLabel;
	public UILabel bonusLabel;
	public PauseButtons pauseButtons;
	
	public GameObject tutorialPopup;
	public UILabel tutorialTitleLabel;
	public UILabel tutorialTextLabel;
	
	public GameObject checkpointEffect;
	public GameObject finalCheckpointEffect;
	public GameObject bloodSpatter;
	public GameObject nitroVision;
	public GameObject nitroFlame;
	public GameObject invincibilityVision;
	// Seconds a one-shot effect stays up, in real time so it also fades over the end screens.
	public float effectTime = 1.0f;
	
	private bool isPaused = false;
	private Dictionary<GameObject, float> effectEndTimes = new Dictionary<GameObject, float>();
	
	public void Update() {
		foreach( GameObject effect in new List<GameObject>(effectEndTimes.Keys) ) {
			if( Time.realtimeSinceStartup >= effectEndTimes[effect] ) {
				effect.SetActive(false);
				effectEndTimes.Remove(effect);
			}
		}
	}
	
	public void SetPauseMode(bool paused) {
		isPaused = paused;
		pauseButtons.gameObject.SetActive(paused);
	}
	
	public bool IsPaused() {
		return isPaused;
	}
	
	public void ShowCheckpointEffect() {
		ShowEffect(checkpointEffect);
	}
	
	public void ShowFinalCheckpointEffect() {
		ShowEffect(finalCheckpointEffect);
	}
	
	public void ShowBloodSpatter(GameObject target) {
		bloodSpatter.transform.position = target.transform.position;
		ShowEffect(bloodSpatter);
	}
	
	public void ShowNitroVision() {
		nitroVision.SetActive(true);
	}
	
	public void HideNitroVision() {
		nitroVision.SetActive(false);
	}
	
	/// <summary>
	/// The flame rides on the target at the given local offset.
	/// </summary>
	public void ShowNitroFlame(GameObject target, Vector3 offset) {
		nitroFlame.transform.parent = target.transform;
		nitroFlame.transform.localPosition = offset;
		nitroFlame.SetActive(true);
	}
	
	public void HideNitroFlame() {
		nitroFlame.SetActive(false);
	}
	
	public void ShowInvincibilityVision() {
		invincibilityVision.SetActive(true);
	}
	
	public void HideInvincibilityVision() {
		invincibilityVision.SetActive(false);
	}
	
	/// <summary>
	/// The popup's own DisableMenu button closes it.
	/// </summary>
	public void ShowTutorial(string title, string text) {
		tutorialTitleLabel.text = title;
		tutorialTextLabel.text = text;
		tutorialPopup.SetActive(true);
	}
	
	private void ShowEffect(GameObject effect) {
		effect.SetActive(true);
		effectEndTimes[effect] = Time.realtimeSinceStartup + effectTime;
	}
}
