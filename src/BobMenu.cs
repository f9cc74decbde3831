/*
 * Bobs the target at a tenth of Bob's amplitude and one unit lower: world y is 0.063 minus 1 plus
 * 0.0315 times cos(time), between -0.9685 and -0.9055. OnDestroy writes the start local position
 * as a world position.
 */
using UnityEngine;

public class BobMenu : MonoBehaviour
{
	public Transform target;
	Vector3 startPos;

	float swaySpeed = 1;
	float baseSwayAmount = 0.0315f;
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
		temp.y = baseSwayAmount * 2 + sway - 1;
		target.position = temp;
	}

	void OnDestroy()
	{
		target.position = startPos;
	}
}
