/*
 * Builds and owns a square editor grid of MapTile objects and answers queries over them. SetSize
 * must run before Draw, because Draw reads the width and height it sets. Draw clones one tile per
 * cell into a flat list, sizes four border colliders and then shifts the grid so its centre sits
 * at the world origin. Lookups, highlighting, item searches and selection resets all work from
 * that list, and Clear empties it so a new size can be drawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapGrid : MonoBehaviour
{
    #region Private SerializedFields

    [SerializeField]
    private Transform m_TilesContainer;
    [SerializeField]
    private GameObject m_BorderColliderRight;
    [SerializeField]
    private GameObject m_BorderColliderLeft;
    [SerializeField]
    private GameObject m_BorderColliderTop;
    [SerializeField]
    private GameObject m_BorderColliderBottom;

    #endregion
    #region Private variables

    private Vector2 m_Dimensions = Vector2.one;
    private int m_Width;
    private int m_Height;
    private MapEnums.eGridSize m_Size;
    /// <summary>
    /// Draw fills this in column order: all z rows for x = 0, then all for x = 1, and so on.
    /// GetTileAt relies on that order.
    /// </summary>
    private List<MapTile> m_MapTiles;

    #endregion
    #region Standard Unity Runtime Functions

    public void Awake()
    {
        m_MapTiles = new List<MapTile>();
    }

    public void Start()
    {
        // Clears selection and highlight on any tiles already present and disables the delete,
        // rotate and move buttons.
        UnselectAll();
    }

    #endregion

    #region Properties

    public Vector2 Dimensions
    {
        get
        {
            return m_Dimensions;
        }
    }

    public MapEnums.eGridSize Size
    {
        get
        {
            return m_Size;
        }
    }

    public List<MapTile> MapTiles
    {
        get
        {
            return m_MapTiles;
        }
    }

    #endregion

    public void SetSize(MapEnums.eGridSize size)
	{
        m_Size = size;

        switch ( size )
        {
            case MapEnums.eGridSize.TEN:
                {
                    m_Width = m_Height = 10;
                    m_Dimensions.x = m_Dimensions.y = m_Width;
                    break;
                }
            case MapEnums.eGridSize.TWENTY:
                {
                    m_Width = m_Height = 20;
                    m_Dimensions.x = m_Dimensions.y = m_Width;
                    break;
                }
            case MapEnums.eGridSize.THIRTY:
                {
                    m_Width = m_Height = 30;
                    m_Dimensions.x = m_Dimensions.y = m_Width;
                    break;
                }
        }        
	}

	public void Draw()
	{
		// The grid is moved to the origin first so the world positions given to tiles below line
		// up with it before CenterGrid offsets it again.
		transform.position = Vector3.zero;
        Vector3 tilePos = Vector3.zero;

        //  Draw
        for (int x = 0; x < m_Width; x++)
        {
            // While the grid sits at the origin, tile (x, z) is placed at world (x, 0, -z),
            // stepping +x per column and -z per row.
            for (int z = 0; z < m_Height; z++)
            {
                MapTile mapTile = CloneTool.Clone(Singleton<MapEditorManager>.Instance.MapTile_prefab, m_TilesContainer);
                mapTile.transform.position = tilePos;
                mapTile.transform.rotation = Quaternion.identity;
                mapTile.TileRef = new Vector2(x, z);
                mapTile.transform.parent = m_TilesContainer;
                m_MapTiles.Add(mapTile);
                tilePos.z--;
            }      

            tilePos.x++; // next row
            tilePos.z = 0; // reset back to 0
        }

        UpdateBorderColliders();

        //  Position the grid
        CenterGrid();
	}

    /// <summary>
    /// Makes sure our map border colliders are sized correctly for this grid
    /// </summary>
    private void UpdateBorderColliders()
    {
        // For a width of 10, the top and bottom strips are 10 units long and centred at x = 4.5,
        // the middle of columns 0 to 9. The top strip sits one unit before row 0 at z = 1, and the
        // bottom one unit past the last row at z = -10.
        m_BorderColliderTop.transform.localScale = new Vector3(m_Width, 1f, 1f);
        m_BorderColliderTop.transform.localPosition = new Vector3((m_Width - 1) * 0.5f, 0.5f, 1f);

        m_BorderColliderBottom.transform.localScale = new Vector3(m_Width, 1f, 1f);
        m_BorderColliderBottom.transform.localPosition = new Vector3((m_Width - 1) * 0.5f, 0.5f, -m_Height);

        m_BorderColliderLeft.transform.localScale = new Vector3(1f, 1f, m_Height);
        // Side strips span the grid's height and are centred at z = (1 - height) / 2, which is
        // -4.5 for height 10. They sit one column outside the grid at x = -1 and x = width.
        m_BorderColliderLeft.transform.localPosition = new Vector3(-1f, 0.5f, ((-m_Height) + 1f) * 0.5f);

        m_BorderColliderRight.transform.localScale = new Vector3(1f, 1f, m_Height);
        m_BorderColliderRight.transform.localPosition = new Vector3(m_Width, 0.5f, ((-m_Height) + 1f) * 0.5f);
    }

    private void CenterGrid()
    {
        Vector3 pos = Vector3.zero;
        // Offsets the grid by half the span between the first and last tile centres. A 10 by 10
        // grid moves to (-4.5, 0, 4.5), so tile centres run from -4.5 to 4.5 on both axes.
        pos.x = -(m_Width - 1) * 0.5f;
        pos.z = ((m_Height - 1) * 0.5f);
        transform.position = pos;
    }

	public void Clear()
	{
        UnselectAll();
		
        // Each tile's items are cleared before its object is destroyed. The list is emptied
        // afterwards so a later Draw starts from zero.
        for (int i = (m_MapTiles.Count - 1); i >= 0; --i)
        {
            MapTile tile = m_MapTiles[i];
            tile.ClearItems();
			Destroy(tile.gameObject);
		}
		m_MapTiles.Clear();
	}

    public MapTile GetTileAt(int x, int y)
    {
        // The index reduces to x * width + y, which matches Draw's fill order; on a 10 by 10 grid,
        // tile (2, 3) is entry 23.
        return m_MapTiles[ (x * (m_Width - 1)) + y + x ];
    }

    public void HighlightAvailableTiles(bool highlight, MapTile selectedTile = null, MapEnums.eItemType itemType = MapEnums.eItemType.NONE)
    {
        if (highlight)
        {
            for (int i = 0; i < m_MapTiles.Count; ++i)
            {
                if (selectedTile != m_MapTiles[i])
                {
                    // With NONE as the item type, the candidate type comes from the selected
                    // tile's selected item, and nothing is highlighted if it has none; otherwise
                    // the given type is tested. The selected tile itself is always skipped.
                    bool canAdd = (itemType == MapEnums.eItemType.NONE) ? (selectedTile.SelectedItem() != null) ? m_MapTiles[i].CanAddItem(selectedTile.SelectedItem().Type) : false : m_MapTiles[i].CanAddItem(itemType);
                    if (canAdd)
                    {
                        m_MapTiles[i].HighlightFloor(true);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < m_MapTiles.Count; ++i)
            {
                m_MapTiles[i].HighlightFloor(false);
            }
        }
    }

    public List<MapTile> GetAvailableTiles(MapTile selectedTile = null)
	{
        List<MapTile> result = new List<MapTile>();
        
        for (int i = 0; i < m_MapTiles.Count; ++i)
		{
            if (selectedTile != m_MapTiles[i])
			{
                if (m_MapTiles[i].CanAddItem(selectedTile.SelectedItem().Type))
				{
                    result.Add(m_MapTiles[i]);
				}
			}
		}
        
        return result;
	}

    public List<MapItem> GetItemsOfType(MapEnums.eItemType itemType)
    {
        List<MapItem> result = new List<MapItem>();

        MapItem itemFound;
        for (int i = 0; i < m_MapTiles.Count; ++i)
        {
            itemFound = m_MapTiles[i].GetItemOfType(itemType);
            if (itemFound != null)
            {
                result.Add(itemFound);
            }
        }

        return result;
    }

    public void ResetItemsOfType(MapEnums.eItemType itemType)
    {
        MapItem itemFound;
        for (int i = 0; i < m_MapTiles.Count; ++i)
        {
            itemFound = m_MapTiles[i].GetItemOfType(itemType);
            if (itemFound != null)
            {
                itemFound.Reset();
            }
        }
    }

    public void UnselectAll(MapTile except = null)
	{
        for (int i = 0; i < m_MapTiles.Count; ++i)
		{
            if (m_MapTiles[i] != except)
            {
    			m_MapTiles[i].Unselect();
			}
            m_MapTiles[i].HighlightFloor(false);
		}
		// The three buttons are disabled whatever the except argument is.
		Singleton<UIEditorManager>.Instance.UpdateButtonsVisibility(false, false, false);
	}
}
