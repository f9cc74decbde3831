/*
 * At start, stretches one object to the ceiling height in tile units and sets a material's
 * vertical texture tiling to match.
 */
using UnityEngine;

public class HeightAdjuster : MonoBehaviour {

    [SerializeField]
    private GameObject m_objectToAdjustHeight;

    [SerializeField]
    private GameObject m_objectToAdjustMaterial;

    private void Start() {
        
        // With the defaults, 5 / 3 gives about 1.67 tiles.
        float heightInTiles = Singleton<EnvironmentGenerator>.Instance.CeilingHeight / Singleton<EnvironmentGenerator>.Instance.TileSize;

        Vector3 scale = m_objectToAdjustHeight.transform.localScale;
        scale.y = heightInTiles;
        m_objectToAdjustHeight.transform.localScale = scale;

        // sharedMaterial changes the material for every renderer that uses it.
        m_objectToAdjustMaterial.GetComponent<Renderer>().sharedMaterial.mainTextureScale = new Vector2(1f, heightInTiles);
    }
}
