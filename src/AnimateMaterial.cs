/*
 * Scrolls the shared material's main texture diagonally over time, affecting every renderer using
 * that material.
 */
using UnityEngine;

public class AnimateMaterial : MonoBehaviour
{
	private Vector2	offset = Vector2.zero;

	void Awake()
	{
	}
	
	void Update()
	{
		offset.x = offset.y = Time.time * 0.01f;
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset);
	}
}
