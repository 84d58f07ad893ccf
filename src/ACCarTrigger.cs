/*
 * Activates the assigned computer-controlled car when activate is called, and does nothing when
 * none is set.
 */
using UnityEngine;

public class ACCarTrigger : MonoBehaviour 
{
	public ACComputerControl target;

	public void activate()
	{
		if(target != null)
		{
			print ("Activating car " + target);
			target.Activate();
		}
	}
}
