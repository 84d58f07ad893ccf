/*
 * Faces the main camera each frame, updating only while the object is visible.
 */
using UnityEngine;

public class FuelCellGlowLookAt : MonoBehaviour 
{
	public void Update () {
		transform.LookAt( Camera.main.transform );
	}
	
	public void OnBecameVisible () {
		this.enabled = true;
	}
	
	public void OnBecameInvisible () {
		this.enabled = false;
	}
}
