/*
 * Component with an empty Start, carrying no state or behaviour of its own.
 */
using UnityEngine;

public class ACStuntTrigger : MonoBehaviour 
{
	public void Start()
	{
	}
}
