/*
 * Holds inspector settings only: a trigger flag and a minimum speed that defaults to 45.
 */
using UnityEngine;

public class ACRagdollTrigger : MonoBehaviour 
{
	public bool IsTrigger = true;
	public float MinSpeed = 45;
}
