using UnityEngine;

/// <summary>
/// Takes place of a "ranking" script on cops or racers, super basic.
/// </summary>
public class ACComputerCheckpoints : MonoBehaviour {
	
	int checkpoints = 0;
	int lap = 0;
	int waypointLength = 20;
	
	
	public void OnTriggerEnter(Collider other)
	{
		// Each branch renames the trigger object, so later entries into the same collider fall
		// through to the next name in the sequence. Only the branch whose name and lap both match
		// will count.
		if ("Cube" == other.gameObject.name && lap == 0)
		{
			other.gameObject.name = "Cube1";
			checkpoints++;
		}
		else if ("Cube1" == other.gameObject.name && lap == 1)
		{
			other.gameObject.name = "Cube2";
			checkpoints++;
		}
		else if ("Cube2" == other.gameObject.name  && lap == 2)
		{
			other.gameObject.name = "Cube3";
			checkpoints++;
		}
		else if ("Cube3" == other.gameObject.name  && lap == 3)
		{
			other.gameObject.name = "Cube4";
			
			checkpoints++;
		}

		// waypointLength counted passes advance the lap and reset the count.
		if (checkpoints >= waypointLength)
		{
			checkpoints = 0;
			lap++;
		}
	}
}
