using UnityEngine;

public class resetcar : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey(KeyCode.R)){
			// A fixed world position. Holding R reapplies it every frame.
			transform.position = new Vector3(1449,5,520);
			transform.rotation = Quaternion.identity;
		}
	}
}
