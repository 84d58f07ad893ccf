/*
 * Pickup that hides itself when used and reappears after respawnTime seconds, for as long as uses
 * remain.
 */
using UnityEngine;

public class ACItemTrigger : MonoBehaviour 
{

	public int maxTimesObtainable;
	public float respawnTime;

	private float showTime;
	private bool hidden;
	
	/// <summary>
	/// Turning off the collider stops a hidden pickup from being touched again, and the child
	/// renderers hide it from view.
	/// </summary>
	private void SetVisible(bool isVisible)
	{
		gameObject.GetComponent<Collider>().enabled = isVisible;
		
		MeshRenderer[] meshs = gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mesh in meshs)
		{
			mesh.enabled = isVisible;
		}
	}

	public void Use()
	{
		SetVisible(false);
		maxTimesObtainable--;
		hidden = true;
		showTime = 0;
	}

	public void Update()
	{
		// Once the last Use brings maxTimesObtainable to 0, the pickup stays hidden for good; for
		// example, a value of 1 allows one pickup with no respawn.
		if(maxTimesObtainable > 0 && hidden)
		{
			showTime += Time.deltaTime;

			if(showTime >= respawnTime)
			{
				hidden = false;
				SetVisible(true);
			}
		}
	}
}
