/*
 * Turns the inspector array into a lookup from material type to a normal/highlight material pair.
 * In Awake it stores runtime copies of each material rather than the assets.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapMaterialsList : MonoBehaviour
{
    [System.Serializable]
    public struct ItemMaterials
    {
        public Material normal;
        public Material highlight;
    }

    [System.Serializable]
    public struct MapMaterialEntry
    {
        public MapEnums.eMaterialType type;
        public ItemMaterials materials;
    }


    public MapMaterialEntry[] mapMaterialsList;
    public Dictionary<MapEnums.eMaterialType, ItemMaterials> mapMaterialsDictionary;

    public void Awake()
    {
        mapMaterialsDictionary = new Dictionary<MapEnums.eMaterialType, ItemMaterials>();

        for (int t = 0; t < mapMaterialsList.Length; t++)
        {
            ItemMaterials newMaterial;
            // Instantiate makes new Material objects, so later edits to the returned materials
            // leave the source materials unchanged.
            newMaterial.normal = Instantiate(mapMaterialsList[t].materials.normal);
            newMaterial.highlight = Instantiate(mapMaterialsList[t].materials.highlight);
            // A duplicate type makes Add throw.
            mapMaterialsDictionary.Add(mapMaterialsList[t].type, newMaterial);
        }
    }

    public ItemMaterials GetMaterialsFor(MapEnums.eMaterialType type)
    {
        // The struct is returned by value, but its two Material references point at the shared
        // copies made in Awake.
        return mapMaterialsDictionary[type];
    }
}
