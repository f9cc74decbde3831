/*
 * Copies layer into the MeshRenderer's sorting order every frame, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MeshLayer : MonoBehaviour
{
    private MeshRenderer renderer;
    public int layer = 10;

    void Awake()
    {
        this.renderer = GetComponent<MeshRenderer>();
    }

    void Update()
    {
        this.renderer.sortingOrder = this.layer;
    }
}
