/*
 * Builds, in Awake, a lookup from item type to MapItem out of the inspector-filled array, so
 * GetItemFor only works after Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapItemsList : MonoBehaviour
{
    [System.Serializable]
    public struct MapItemEntry
    {
        public MapEnums.eItemType type;
        public MapItem mapItem;
    }

    public MapItemEntry[] mapItemsList;
    public Dictionary<MapEnums.eItemType, MapItem> mapItemsDictionary;

    public void Awake()
    {
        mapItemsDictionary = new Dictionary<MapEnums.eItemType, MapItem>();

        for (int t = 0; t < mapItemsList.Length; t++)
        {
            // Dictionary.Add throws if two entries share a type.
            mapItemsDictionary.Add(mapItemsList[t].type, mapItemsList[t].mapItem);
        }
    }

    public MapItem GetItemFor(MapEnums.eItemType type)
    {
        // Throws KeyNotFoundException for a type that had no entry.
        return mapItemsDictionary[type];
    }
}
