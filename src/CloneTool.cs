/*
 * Extension helpers that copy a component's GameObject under a given parent and return the copy's
 * component of the same type.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CloneTool 
{
	
	public static T Clone<T>(this T original, Transform parent) where T : MonoBehaviour
	{
		var copiedGO = GameObject.Instantiate(original.gameObject);
		// Setting parent keeps the world pose, so the original's local values are copied
		// afterwards to place the copy the same way.
		copiedGO.transform.parent = parent;
		copiedGO.transform.localPosition = original.transform.localPosition;
		copiedGO.transform.localScale = original.transform.localScale;
		copiedGO.transform.localRotation = original.transform.localRotation;
		return copiedGO.GetComponent<T>();
	}

	public static void CloneAdd<T>(T original, Transform parent, List<T> list) where T : MonoBehaviour
	{
		T item = Clone<T>(original, parent);
		list.Add(item);
	}
	
}
