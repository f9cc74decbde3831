/*
 * Wobbles the object along each axis by adding a sine offset to its world position every frame.
 */
using UnityEngine;

public class SineMove : MonoBehaviour  
{
	public float amplitude_x;
    public float frequency_x;
	public float delay_x;
	public float amplitude_y;
	public float frequency_y;
	public float delay_y;
	public float amplitude_z;
	public float frequency_z;
	public float delay_z;

	void Update()
	{
		Vector3 position = this.transform.position;

		// Sampled at the previous frame's start time.
		float time = Time.time - Time.deltaTime;
		
		// An axis with zero amplitude or frequency is left alone.
		if( this.amplitude_x != 0 && this.frequency_x != 0 ) 
        {
        
			// The offset accumulates per frame, not per second; frequency is in cycles per second
			// via 2π, delay is a phase in radians.
			position.x += (this.amplitude_x * Mathf.Sin(2 * Mathf.PI * this.frequency_x * time + this.delay_x) *Time.timeScale);
        }
        if( this.amplitude_y != 0 && this.frequency_y != 0 )
		{
			position.y += (this.amplitude_y * Mathf.Sin(2 * Mathf.PI * this.frequency_y * time + this.delay_y) *Time.timeScale);
        }
        if( this.amplitude_z != 0 && this.frequency_z != 0 )
		{ 
			position.z += (this.amplitude_z * Mathf.Sin(2 * Mathf.PI * this.frequency_z * time + this.delay_z) *Time.timeScale);
        }
		
        this.transform.position = position;
    }
}
