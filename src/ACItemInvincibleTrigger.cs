/*
 * Pickup subclass whose only addition is an inspector-set invincibleTimer value.
 */
using UnityEngine;

public class ACItemInvincibleTrigger : ACItemTrigger 
{
	public float invincibleTimer;
}
