using UnityEngine;

/// <summary>
/// The player's health bar.
/// </summary>
[RequireComponent(typeof(UISlider))]
public class HealthBarSlider : MonoBehaviour
{
	public void SetHealth(int health, int maxHealth) {
		// The float cast avoids integer division, e.g. 2 of 3 hit points fills about 0.667.
		GetComponent<UISlider>().sliderValue = health / (float)maxHealth;
	}
}
