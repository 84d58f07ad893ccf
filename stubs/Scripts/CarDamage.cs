// Stand-in for CarDamage, a script from outside the project that deforms the bike body's mesh;
// the deformation is not rebuilt. DoBounce squashes the body on a landing and lets it spring back.
using UnityEngine;

public class CarDamage : MonoBehaviour {

	public float bounceSquash = 0.8f;
	public float bounceTime = 0.3f;

	private Vector3 restScale;
	private float bounceLeft = 0f;

	public void DoBounce() {
		if (bounceLeft <= 0f)
			restScale = transform.localScale;
		bounceLeft = bounceTime;
		Squash();
	}

	public void Update() {
		if (bounceLeft > 0f) {
			bounceLeft = Mathf.Max(bounceLeft - Time.deltaTime, 0f);
			Squash();
		}
	}

	// The squash eases back to the rest scale as the bounce time runs out.
	private void Squash() {
		float squash = 1f - (1f - bounceSquash) * bounceLeft / bounceTime;
		transform.localScale = new Vector3(restScale.x, restScale.y * squash, restScale.z);
	}
}
