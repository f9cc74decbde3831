/*
 * Turns the inspector array into a type-to-price lookup in Awake; GetPriceFor then reads prices
 * from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapPriceList : MonoBehaviour
{
    [System.Serializable]
    public struct MapPriceEntry
    {
        public MapEnums.ePriceType type;
        public float price;
    }

    public MapPriceEntry[] mapPriceList;
    public Dictionary<MapEnums.ePriceType, float> mapPriceDictionary;

    public void Awake()
    {
        mapPriceDictionary = new Dictionary<MapEnums.ePriceType, float>();

        for (int t = 0; t < mapPriceList.Length; t++)
        {
            // Two entries with the same type make Add throw.
            mapPriceDictionary.Add(mapPriceList[t].type, mapPriceList[t].price);
        }
    }

    public void UpdatePriceList()
    {
    }

    public float GetPriceFor(MapEnums.ePriceType type)
    {
        // NONE always costs 0, even without an entry; any other type without an entry throws
        // KeyNotFoundException.
        if (type == MapEnums.ePriceType.NONE) { return 0f; }
        return mapPriceDictionary[type];
    }
}
