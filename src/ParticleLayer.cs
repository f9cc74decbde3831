using UnityEngine;

public class ParticleLayer : MonoBehaviour
{
    public ParticleRenderer renderer;
    public int layer = 8;

    // Start is called before the first frame update
    void Start()
    {
        // Applied once at start; later changes to layer are ignored.
        this.renderer.sortingOrder = this.layer;
    }
}
