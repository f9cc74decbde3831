using UnityEngine;

public class FollowObject : MonoBehaviour {
	
	public Transform toFollow;
	public Vector3 offset;
	
	
	// Update is called once per frame
	void Update () {
		
		if (toFollow != null)
		{
			transform.position = toFollow.position;
		}
		// Added every frame. With no target, the object moves by the offset each frame.
		transform.position += offset;
	}
}
