using UnityEngine;

public class HeightAdjuster : MonoBehaviour {

    [SerializeField]
    private GameObject m_objectToAdjustHeight;

    [SerializeField]
    private GameObject m_objectToAdjustMaterial;

    private void Start() {
        
        // Ceiling height in tile units, e.g. 5 / 3 = 1.67, used both as the y scale and the
        // vertical texture repeat.
        float k = Singleton<EnvironmentGenerator>.Instance.CeilingHeight / Singleton<EnvironmentGenerator>.Instance.TileSize;

        Vector3 s = m_objectToAdjustHeight.transform.localScale;
        s.y = k;
        m_objectToAdjustHeight.transform.localScale = s;

        // Changing sharedMaterial affects every renderer using this material, not only this
        // object.
        m_objectToAdjustMaterial.GetComponent<Renderer>().sharedMaterial.mainTextureScale = new Vector2(1f, k);
    }
}
