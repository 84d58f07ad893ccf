// Stand-in for NGUI's UILabel (the UI kit is not rebuilt): a widget that holds its text; nothing
// is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}
