using UnityEngine;

/// <summary>
/// The bonus bar that trick points fill. A full bar opens ACAttack's bonus window.
/// </summary>
[RequireComponent(typeof(UISlider))]
public class BonusBarSlider : MonoBehaviour
{
	public int fullPoints = 100;
	private int points = 0;
	
	/// <summary>
	/// Returns true while the bar is full, including on the point that fills it.
	/// </summary>
	public bool AddPoints(int amount) {
		points += amount;
		GetComponent<UISlider>().sliderValue = points / (float)fullPoints;
		return points >= fullPoints;
	}
	
	public void ResetPoints() {
		points = 0;
		GetComponent<UISlider>().sliderValue = 0.0f;
	}
}
