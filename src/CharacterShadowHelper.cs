using UnityEngine;

[AddComponentMenu("")]
//USAGE: 
//This scripticon should not be visible in the inspector.
//It is a work around to call my CharacterShadow class OnPreCull and OnPostRender
//in the same way the system normlly does.
public class CharacterShadowHelper : MonoBehaviour {

	/// <summary>
	/// Unity sends this only to scripts on a camera; this object needs one, and its parent a
	/// CharacterShadow.
	/// </summary>
	void OnPreCull () {
		CharacterShadow characterShadow = (CharacterShadow)transform.parent.GetComponent(typeof(CharacterShadow));
		characterShadow.OnPreCull();
	}

    void OnPostRender() {
		CharacterShadow characterShadow = (CharacterShadow)transform.parent.GetComponent(typeof(CharacterShadow));
		characterShadow.OnPostRender();
    }
}
