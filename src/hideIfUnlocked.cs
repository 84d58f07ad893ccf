/*
 * Hides its object once the "rsfreloadedfullversion" preference equals "true", and in Update also
 * when Globals.isPaidVersion is set.
 */
using UnityEngine;

public class hideIfUnlocked : MonoBehaviour {

	void OnEnable () {
		if(PlayerPrefs.GetString("rsfreloadedfullversion") =="true"){
			this.gameObject.SetActive (false);
		}else{
			this.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Update runs only while the object is active, so once hidden it stays hidden until something
	/// re-enables it and OnEnable decides again.
	/// </summary>
	void Update () {
		if(PlayerPrefs.GetString("rsfreloadedfullversion")=="true" || Globals.isPaidVersion)
		{
			this.gameObject.SetActive (false);

		}


	}

	void testFunction ()
	{

			string fullVersionString = PlayerPrefs.GetString("rsfreloadedfullversion");
			Debug.Log("@@@@@@@@   XXXXXXXX   @@@@@@@@  ");
			Debug.Log(" PlayerPrefs.GetString (\"rsfreloadedfullversion\") is : "+ fullVersionString + "\n Globals.isPaidVersion : "+ Globals.isPaidVersion);
	}
}
