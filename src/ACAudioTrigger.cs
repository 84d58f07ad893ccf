/*
 * Adds its own AudioSource in Start and configures it from the inspector fields; PlayAudio and
 * StopAudio rely on Start having run first, because the source only exists afterwards.
 */
using UnityEngine;

public class ACAudioTrigger : MonoBehaviour 
{
	public bool IsTrigger = true;
	public float volume = 1;

	public bool LoopUntilExit;
	public AudioClip soundEffect;
	AudioSource soundSource;

	public void Start()
	{
		soundSource = gameObject.AddComponent<AudioSource>();
		soundSource.loop = LoopUntilExit;
		soundSource.clip = soundEffect;
		soundSource.volume = volume;
	}

	public void PlayAudio()
	{
		soundSource.Play();
	}

	public void StopAudio()
	{
		soundSource.Stop();
	}

}
