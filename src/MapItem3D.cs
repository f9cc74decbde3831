/*
 * Component type used for items' 3D objects; its Start and Update do nothing.
 */
using UnityEngine;

public class MapItem3D : MonoBehaviour
{
	public void Start () 
    {}

	private void Update () 
    {}
}
