/*
 * Resets the shared static goStatic flag to false whenever an instance starts.
 */
using UnityEngine;

public class staticscript : MonoBehaviour {

	[HideInInspector]
	public static bool goStatic = false;

	void Start () {
		goStatic = false;
	}

}
