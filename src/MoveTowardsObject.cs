using UnityEngine;

public class MoveTowardsObject : MonoBehaviour {
	// The target marker.
	public Transform target;
	private float speed = 15.0f;
	
	void Awake ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		// Moves only within 4.3 units, at most 15 units per second, never overshooting.
		if( this.target != null && Vector3.Distance( this.transform.position, this.target.position ) < 4.3f )
		{
			// Move our position a step closer to the target.
			this.transform.position = Vector3.MoveTowards(this.transform.position, this.target.position, this.speed * Time.deltaTime);
		}
	}
}
