/*
 * Holds a map's properties, boss stats and one flat record per placed item, and converts them to
 * and from a delimited text string. SetMapItems captures records from tiles. Serialise writes the
 * string to GameManager and optionally to a per-slot PlayerPrefs key. Deserialise reads that key,
 * or the string it already holds, and parses it back, substituting a default map when validation
 * fails. Init, run from Awake, must create the list before any other method uses it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapSerialisation : MonoBehaviour
{
    public struct MapProperties
    {
        public MapEnums.eGridSize size;
        public int Completed;
        public int Shared;
    }

    public struct BossProperties
    {
        public int stamina;
        public int observation;
        public int noise;
    }

    public struct MapItemInformation
    {
        public MapEnums.eItemType type;
        public Vector2 position;
        public float rotation;
        public MapEnums.eItemType dependancyType;
        public Vector2 dependancyPosition;

        /// <summary>
        /// The bool value is ignored; calling this constructor sets both types to NONE and every
        /// number and vector to zero.
        /// </summary>
        public MapItemInformation(bool initialise)
        {
            type = MapEnums.eItemType.NONE;
            position = Vector2.zero;
            rotation = 0;
            dependancyType = MapEnums.eItemType.NONE;
            dependancyPosition = Vector2.zero;
        }
    }

    /// <summary>
    /// One record per MapItem; GetMapItems hands out this same list object.
    /// </summary>
    private List<MapSerialisation.MapItemInformation> m_MapItemsData;
    protected MapSerialisation.MapProperties m_MapProperties;
    protected MapSerialisation.BossProperties m_BossProperties;

    protected string m_mapDataString;

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// An override must still create m_MapItemsData, or the set, serialise and parse methods throw
    /// NullReferenceException.
    /// </summary>
    protected virtual void Init()
    {
        m_MapItemsData = new List<MapItemInformation>();
    }

    public void SetMapItems(List<MapTile> mapTiles)
    {
        // Earlier records are discarded, so each call captures only the tiles passed in.
        m_MapItemsData.Clear();

        for (int t = 0; t < mapTiles.Count; t++)
        {
            MapTile mapTile = mapTiles[t];

            for (int m = 0; m < mapTile.MapItems.Count; m++)
            {
                MapItem item = mapTile.MapItems[m];

                MapItemInformation mapItemInformation = new MapItemInformation(true);
                mapItemInformation.type = item.Type;
                // Every item on a tile takes the tile's TileRef, so items sharing a tile share a
                // position.
                mapItemInformation.position = mapTile.TileRef;
                // Items that are not MapItemRotatable are stored with rotation 0.
                mapItemInformation.rotation = item is MapItemRotatable ? (item as MapItemRotatable).GetRotation() : 0f;

                // Without a dependent child, the dependency fields keep the NONE and zero values
                // set by the constructor.
                if (item.DependentChildMapItem != null)
                {
                    mapItemInformation.dependancyType = item.DependentChildMapItem.Type;
                    mapItemInformation.dependancyPosition = item.DependentChildMapItem.MapTileRef;
                }

                m_MapItemsData.Add(mapItemInformation);
            }
        }
    }

    public void RepositionEntranceExit()
    {
    }

    /// <summary>
    /// Returns the live list, not a copy, so changes by the caller appear in the next Serialise.
    /// </summary>
    public List<MapItemInformation> GetMapItems()
    {
        return m_MapItemsData;
    }

    public void SetMapComplete(int i)
    {
        m_MapProperties.Completed = i;
    }

    public void SetMapShared(int i)
    {
        m_MapProperties.Shared = i;
    }

    public void SetMapProperties(MapEnums.eGridSize size)
    {
        m_MapProperties.size = size;
    }

    public MapProperties GetMapProperties()
    {
        return m_MapProperties;
    }

    public void SetBossProperties(int stamina, int observation, int noise)
    {
        m_BossProperties.stamina = stamina;
        m_BossProperties.observation = observation;
        m_BossProperties.noise = noise;
    }

    public BossProperties GetBossProperties()
    {
        return m_BossProperties;
    }

    /// <summary>
    /// Writes each character's code as at least two lowercase hex digits; for example, code 10
    /// becomes "0a".
    /// </summary>
    private string ConvertStringToHex(string asciiString)
    {
        string hex = string.Empty;
        foreach (char c in asciiString)
        {
            int tmp = c;
            hex += string.Format("{0:x2}", System.Convert.ToUInt32(tmp.ToString()));
        }
        return hex;
    }

    /// <summary>
    /// Consumes two hex digits per character; an odd-length input makes the final Substring throw.
    /// </summary>
    private static string ConvertHexToString(string HexValue)
    {
        string StrValue = string.Empty;
        while (HexValue.Length > 0)
        {
            StrValue += System.Convert.ToChar(System.Convert.ToUInt32(HexValue.Substring(0, 2), 16)).ToString();
            HexValue = HexValue.Substring(2, HexValue.Length - 2);
        }
        return StrValue;
    }

    /// <summary>
    /// Format is "size,completed,shared|stamina,observation,noise|" followed by
    /// "type,x,y,rotation,depType,depX,depY#" for each item. Vectors and rotation are cast to int,
    /// so a rotation of 89.6 is saved as 89. The trailing '#' leaves an empty entry that parsing
    /// skips.
    /// </summary>
    public void Serialise(bool andSaveToPlayerPrefs = true)
    {
        m_mapDataString = ((int)m_MapProperties.size).ToString() + ",";
        m_mapDataString += m_MapProperties.Completed.ToString() + ",";
        m_mapDataString += m_MapProperties.Shared.ToString() + "|";
        m_mapDataString += m_BossProperties.stamina.ToString() + ",";
        m_mapDataString += m_BossProperties.observation.ToString() + ",";
        m_mapDataString += m_BossProperties.noise.ToString() + "|";

        for (int t = 0; t < m_MapItemsData.Count; t++)
        {
            MapItemInformation info = m_MapItemsData[t];
            m_mapDataString += ((int)info.type).ToString() + ",";
            m_mapDataString += ((int)info.position.x).ToString() + "," + ((int)info.position.y).ToString() + ",";
            m_mapDataString += ((int)info.rotation).ToString() + ",";
            m_mapDataString += ((int)info.dependancyType).ToString() + ",";
            m_mapDataString += ((int)info.dependancyPosition.x).ToString() + "," + ((int)info.dependancyPosition.y).ToString() + "#";
        }

        // GameManager receives the string even when nothing is saved to PlayerPrefs.
        Singleton<GameManager>.Instance.MapDataString = m_mapDataString;

        if (andSaveToPlayerPrefs)
        {
            Debug.Log("Save ::" + m_mapDataString);
            // This slot key format is the one Deserialise and MapSlotItem.Refresh read back.
            PlayerPrefs.SetString("mapData_slot_" + Singleton<GameManager>.Instance.MapDataSlotIndex.ToString(), m_mapDataString);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Only checks for at least 5 characters and exactly two '|' separators; field counts and
    /// numbers are not checked here, so a string that passes can still throw while parsing.
    /// </summary>
    public bool ValidateString(string data)
    {
        if (data.Length < 5) { return false; }

        string[] splits = data.Split('|');

        if(splits.Length != 3)
        {
            return false;
        }
        return true;
    }

    public virtual void DeserialiseFromString(string dataString)
    {
        if (!ValidateString(dataString))
        {
            Debug.Log("nothing!! creat empty!!");
            // Fallback map: size 0, not completed or shared, boss stats 1,1,1, and four items at
            // (0,0), (0,9), (9,0) and (9,9).
            dataString = "0,0,0|1,1,1|1,0,0,0,0,0,0#3,0,9,180,0,0,0#4,9,0,0,0,0,0#2,9,9,0,0,0,0#";
        }

        m_mapDataString = dataString;
        string[] sections = m_mapDataString.Split('|');

        string[] properties = sections[0].Split(',');
        // int.Parse throws FormatException on non-numeric text, and the enum cast accepts any
        // integer, even one with no named value.
        m_MapProperties.size = (MapEnums.eGridSize)(int.Parse(properties[0]));
        m_MapProperties.Completed = int.Parse(properties[1]);
        m_MapProperties.Shared = int.Parse(properties[2]);

        string[] bossProperties = sections[1].Split(',');
        m_BossProperties.stamina = int.Parse(bossProperties[0]);
        m_BossProperties.observation = int.Parse(bossProperties[1]);
        m_BossProperties.noise = int.Parse(bossProperties[2]);

        m_MapItemsData.Clear();
        string[] entries = sections[2].Split('#');
        for (int t = 0; t < entries.Length; t++)
        {
            // Skips the empty entry after the final '#' and any doubled separators.
            if (entries[t].CompareTo(string.Empty) == 0) { continue; }

            string[] info = entries[t].Split(',');
            MapItemInformation mapItemInformation = new MapItemInformation(true);
            mapItemInformation.type = (MapEnums.eItemType)int.Parse(info[0]);
            // Each entry needs all seven fields, or indexing throws IndexOutOfRangeException.
            mapItemInformation.position.x = float.Parse(info[1]);
            mapItemInformation.position.y = float.Parse(info[2]);
            mapItemInformation.rotation = float.Parse(info[3]);
            mapItemInformation.dependancyType = (MapEnums.eItemType)int.Parse(info[4]);
            mapItemInformation.dependancyPosition.x = float.Parse(info[5]);
            mapItemInformation.dependancyPosition.y = float.Parse(info[6]);

            m_MapItemsData.Add(mapItemInformation);
        }
    }

    public void Deserialise(bool getFromPlayerPrefs = true)
    {
        if (getFromPlayerPrefs)
        {
            // A slot with no saved data gives an empty string, which fails validation and loads
            // the fallback map.
            m_mapDataString = PlayerPrefs.GetString("mapData_slot_" + Singleton<GameManager>.Instance.MapDataSlotIndex   .ToString());
        }
        // With getFromPlayerPrefs false, this re-parses whatever string Serialise or an earlier
        // load last left in the field.
        DeserialiseFromString(m_mapDataString);
    }

    /// <summary>
    /// Logs size, boss stats and each item's type, position and rotation; Completed, Shared and
    /// dependency fields are not printed.
    /// </summary>
    public void PrintMapData()
    {
        string result = "MAP PROPERTIES: \n";
        result += "Size: " + m_MapProperties.size + "\n";
        result += "--------------\n";
        result += "BOSS PROPERTIES: \n";
        result += "Stamina: " + m_BossProperties.stamina + "\n";
        result += "Observation: " + m_BossProperties.observation + "\n";
        result += "Noise: " + m_BossProperties.noise + "\n";
        result += "--------------\n";
        result += "MAP ITEMS: \n";

        for (int t = 0; t < m_MapItemsData.Count; t++)
        {
            MapItemInformation info = m_MapItemsData[t];
            result += "Item: " + info.type + " - ";
            result += "Position: " + info.position + " - ";
            result += "Rotation: " + info.rotation + "\n";
        }
        result += "--------------\n";
        print(result);
    }
}
