/*
 * Plays the named clips of the first Animation on this object or its children in sequence from
 * each enable, looping or stopping after the last.
 */
using UnityEngine;


public class ACAnimLoop : MonoBehaviour {
	public string[] animations;
	public bool playOnce = false;
	public bool deactivateAfterPlay = false;
	private int curAnim;
	private Animation animControl;
	private bool isActive = false;


	public void OnEnable () {
		// Looked up again on each enable; StartLoop needs it set and at least one name in
		// animations.
		animControl = gameObject.GetComponentInChildren <Animation>();
		StartLoop();
	}

	public void StartLoop () {
		isActive = true;
		curAnim = 0;
		animControl.Play (animations[curAnim]);
	}

	public void StopLoop () {
		isActive = false;
	}

	public void Update () {
		// Is this object currently looping animations?
		if (isActive && !animControl.IsPlaying (animations[curAnim])) {
			// Start next animation
			curAnim++;
			if ( curAnim >= animations.Length ) {
				curAnim = 0;
				// After the last clip, either option ends the sequence; otherwise it wraps to clip
				// 0.
				if ( playOnce || deactivateAfterPlay ) {
					// Stop playing anim
					isActive = false;
					if ( deactivateAfterPlay ) {
						gameObject.SetActive(false);
					}
					return;
				}
			}
			// Play anim
			animControl.Play (animations[curAnim]);
		}
	}
}
