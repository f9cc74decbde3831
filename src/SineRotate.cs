/*
 * Sets the local rotation each frame from a sine of time per axis, swinging between plus and minus
 * the rotation value in degrees.
 */
using UnityEngine;

public class SineRotate : MonoBehaviour  
{
   public float rotation_x;
   public float rotation_y;
   public float rotation_z;

   public float delay_x;
   public float delay_y;
   public float delay_z;

   public float frequency_x = 1;
   public float frequency_y = 1;
   public float frequency_z = 1;

   void Update()
   {
   	// Pausing time freezes the rotation.
   	if(Time.timeScale == 0)
   	{
   		return;
   	}

   	float time = Time.time - Time.deltaTime;

   	// Frequency is in radians per second here; an axis with zero rotation keeps its current angle.
   	this.transform.localRotation = Quaternion.Euler(
   			(rotation_x != 0  ? (Mathf.Sin(time * this.frequency_x + this.delay_x) * rotation_x) : this.transform.localEulerAngles.x), 
   			(rotation_y != 0  ? (Mathf.Sin(time * this.frequency_y + this.delay_y) *  rotation_y) : this.transform.localEulerAngles.y) ,
   			(rotation_z != 0  ? (Mathf.Sin(time * this.frequency_z + this.delay_z) * rotation_z) : this.transform.localEulerAngles.z)
   		);
   }
}
