/*
 * When enabled while the player is dead, moves this object to Target's position. If Target has a
 * UISprite, it instead re-anchors this sprite's left edge from Target's left anchor relative value
 * and keeps its own anchor target.
 */
using UnityEngine;
public class DeadMover : MonoBehaviour
{
	public GameObject Target;

	void OnEnable()
	{
		var pc = FindObjectOfType<PlayerController>();
		if (pc.IsDead)
		{
			var targetSprite = Target.GetComponent<UISprite>();
			
			if (targetSprite == null)
			{
				gameObject.transform.position = Target.transform.position;
			}
			else
			{
				var mySprite = GetComponent<UISprite>();
				mySprite.leftAnchor.SetHorizontal(mySprite.leftAnchor.target, targetSprite.leftAnchor.relative);
			}
		}
	}
}
