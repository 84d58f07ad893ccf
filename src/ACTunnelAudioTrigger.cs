/*
 * Component holding only an IsTrigger flag, which is true by default.
 */
using UnityEngine;

public class ACTunnelAudioTrigger : MonoBehaviour 
{
	public bool IsTrigger = true;
}
