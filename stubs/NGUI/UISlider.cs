// Stand-in for NGUI's UISlider (the UI kit is not rebuilt): a bar that holds its fill, 0 to 1;
// nothing is drawn.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float value;

	public float sliderValue { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}
