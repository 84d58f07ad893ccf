using UnityEngine;

/// <summary>
/// The bike's sounds: every AudioSource on the bike and its rider.
/// </summary>
public class SoundController : MonoBehaviour
{
	public void Mute(bool mute) {
		foreach( AudioSource source in GetComponentsInChildren<AudioSource>() ) {
			source.mute = mute;
		}
	}
}
