/*
 * Sets the target's world height to 0.63 plus 0.315 times cos(time), so it swings between 0.315
 * and 0.945. Dead holds it at its starting local position, which OnDestroy also restores.
 */
using UnityEngine;

public class Bob : MonoBehaviour
{
	public Transform target;
	Vector3 startPos;

	float swaySpeed = 1;
	float baseSwayAmount = 0.315f;
	public bool Dead = false;
	
	void Start()
	{
		Dead = false;
		startPos = target.localPosition;
	}

	void LateUpdate()
	{
		if(Dead)
		{
			target.localPosition = startPos;
			return;
		}

		float sway = Mathf.Cos(Time.time * swaySpeed);
		sway *= baseSwayAmount;
		
		Vector3 temp = target.position;
		temp.y = baseSwayAmount * 2 + sway;
		target.position = temp;
	}

	void OnDestroy()
	{
		target.localPosition = startPos;
	}
}
