/*
 * Hides every renderer under theObject while any collider is inside this trigger, and shows them
 * again only when the last one leaves.
 */
using UnityEngine;

public class DisableObjects : MonoBehaviour {
	public GameObject theObject;
	Renderer[] renders;
	int inside = 0;
	
	void Start() {
		Component[] components = theObject.transform.GetComponentsInChildren(typeof(Renderer));
		renders = new Renderer[components.Length];
		for(int i=0; i<components.Length; i++)
			renders[i] = components[i] as Renderer;
		
		if( renders == null ) {
			renders = new Renderer[0];
		}
	}
	
	void OnTriggerEnter() {
		inside++;
		foreach(Renderer r in renders) {
			r.enabled = false;
		}
	}
	
	void OnTriggerExit() {
		// The counter lets overlapping colliders share the effect, so renderers return only at
		// zero.
		if(--inside > 0)
			return;
		foreach(Renderer r in renders) {
			r.enabled = true;
		}
	}
}
