using UnityEngine;

public class FixRotation : MonoBehaviour {
	
	private Quaternion rotation;
	// Use this for initialization
	void Awake () {
	
		rotation = transform.rotation;
	}
	
	// Update is called once per frame
	void LateUpdate () {
	
		// This runs in LateUpdate, after Update, so the world rotation from Awake wins over any
		// turning made this frame.
		transform.rotation = rotation;
	}
}
