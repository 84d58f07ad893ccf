/*
 * Pickup subclass that keeps ACItemTrigger's hide-and-respawn behaviour unchanged.
 */
using UnityEngine;

public class ACItemHeartTrigger : ACItemTrigger 
{

}
