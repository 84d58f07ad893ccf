using UnityEngine;

/// <summary>
/// Shows the lives left on its label.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class LifeSetter : MonoBehaviour
{
	public void SetLives(int lives) {
		GetComponent<UILabel>().text = lives.ToString();
	}
}
