/*
 * Component with empty Start and Update, used as the type of an item's 3D parts.
 */
using UnityEngine;

public class EnvironmentItem3D : MonoBehaviour {

	public void Start () {
	
	}

	void Update () {
	
	}
}
