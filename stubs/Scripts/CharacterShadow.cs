// Stand-in for CharacterShadow, a script from outside the project that renders a character's
// shadow through a camera; the shadow rendering is not rebuilt. It keeps whether the shadow
// camera's pass is open (between OnPreCull and OnPostRender) and how many passes ran.
using UnityEngine;

public class CharacterShadow : MonoBehaviour {

	public bool inShadowPass { get; private set; }
	public int shadowPasses { get; private set; }

	public void OnPreCull() {
		inShadowPass = true;
	}

	public void OnPostRender() {
		inShadowPass = false;
		shadowPasses++;
	}
}
