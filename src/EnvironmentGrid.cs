/*
 * Builds a square grid of game tiles, wall-bearing border tiles and a ceiling by cloning prefabs
 * from the EnvironmentGenerator, then shifts the grid by half its span. SetSize must run before
 * Draw, which loops over the width and height it sets. Clear destroys what Draw created so the
 * grid can be rebuilt. Tiles are laid out from the origin, x growing by one TileScaler per column
 * and z shrinking per row, and stored column by column, the order GetTileAt indexes into.
 */
using UnityEngine;
using System.Collections.Generic;

// Note! Width always refers to X coordinates, Height always refers to Z coordinates
public class EnvironmentGrid : MonoBehaviour
{
    /// <summary>
    /// Clear destroys every child of the ceiling container, not only the items Draw made.
    /// </summary>
    [SerializeField] private Transform m_TilesContainer;
    [SerializeField] private Transform m_CeilingContainer;
    [SerializeField] private Transform m_BorderRightContainer;
    [SerializeField] private Transform m_BorderLeftContainer;
    [SerializeField] private Transform m_BorderTopContainer;
    [SerializeField] private Transform m_BorderBottomContainer;

    /// <summary>
    /// Both stay 0 until SetSize runs, in which case Draw creates no tiles, borders or ceiling.
    /// </summary>
    private int m_Width = 0; // store explicitely in case we need to auto size
    private int m_Height = 0; // store explicitely in case we need to auto size
    /// <summary>
    /// Defaults to TEN, but width and height are not set to match until SetSize runs.
    /// </summary>
    private MapEnums.eGridSize m_Size = MapEnums.eGridSize.TEN;

    /// <summary>
    /// Filled in column order by Draw, so a tile's index is x times Width plus y.
    /// </summary>
    private List<EnvironmentTile> m_EnvironmentTiles;	
    private List<EnvironmentTile> m_BorderTiles;

    public void Awake()
    {
        m_EnvironmentTiles = new List<EnvironmentTile>();
        m_BorderTiles = new List<EnvironmentTile>();
    }

    public void Start()
    {
		
    }
	
	public int Width { get{ return m_Width; } }
	public int Height { get{ return m_Height; } }
    public MapEnums.eGridSize Size { get{ return m_Size; } }
    public List<EnvironmentTile> GameTiles { get { return m_EnvironmentTiles; } }
	
	
    /// <summary>
    /// An enum value not listed here is recorded as the size but leaves width and height unchanged.
    /// </summary>
    public void SetSize(MapEnums.eGridSize size)
    {
        m_Size = size;

        switch (size)
        {
            case MapEnums.eGridSize.TEN:
                m_Width = m_Height = 10;
                break;
            case MapEnums.eGridSize.TWENTY:
                m_Width  = m_Height = 20;
                break;
            case MapEnums.eGridSize.THIRTY:
                m_Width  = m_Height = 30;
                break;
        }
    }

    /// <summary>
    /// Call Clear before drawing again, since Draw appends to the tile lists and GetTileAt assumes
    /// they hold exactly one grid.
    /// </summary>
    public void Draw()
    {
        Vector3 p = Vector3.zero;

        transform.position = Vector3.zero;

        for (int j = 0; j < m_Width; j++)
        {
            for (int i = 0; i < m_Height; i++)
            {
                EnvironmentTile spot = CloneTool.Clone<EnvironmentTile>(Singleton<EnvironmentGenerator>.Instance.EnvironmentTile_prefab, m_TilesContainer);
				
                spot.transform.position = p;
                spot.transform.rotation = Quaternion.identity;
                // TileRef is (column, row): with TileScaler 2, tile (1,3) is placed at x = 2, z =
                // -6 before centring.
                spot.TileRef = new Vector2(j, i);
                spot.name = "Tile(" + spot.TileRef.ToString() + ")";
				
                spot.transform.localScale = Vector3.one * Singleton<EnvironmentGenerator>.Instance.TileScaler;
				
                m_EnvironmentTiles.Add(spot);

                p.z -= Singleton<EnvironmentGenerator>.Instance.TileScaler;
            }
            p.x += Singleton<EnvironmentGenerator>.Instance.TileScaler;
            p.z = 0;
        }
        AddBorders();
        AddCeiling();
        CenterGrid();


        // disable then reenable to update the navmesh
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Each border sits one tile outside an edge and carries a WALL item, with TileRef -1 or the
    /// grid dimension on the outside axis; a 10x10 grid gets 40 border tiles.
    /// </summary>
    private void AddBorders()
    {
        Vector3 inPosition = Vector3.zero;
        inPosition.x = -Singleton<EnvironmentGenerator>.Instance.TileScaler;
		
		// Add left border segments
		for (int i = 0; i < m_Width; i++)
        {
			EnvironmentTile spot = CloneTool.Clone<EnvironmentTile>(Singleton<EnvironmentGenerator>.Instance.EnvironmentTile_prefab, m_BorderLeftContainer);
            spot.transform.position = inPosition;
            spot.transform.rotation = Quaternion.identity;
            spot.TileRef = new Vector2(-1, i);
			
            spot.transform.localScale = Vector3.one * Singleton<EnvironmentGenerator>.Instance.TileScaler;
            spot.AddItem(EnvironmentEnums.eItemType.WALL);
			
			
            m_BorderTiles.Add(spot);

            inPosition.z -= Singleton<EnvironmentGenerator>.Instance.TileScaler;
        }
		
		inPosition = Vector3.zero;
		// The right column sits one step past the last tile column, at x = 10 times TileScaler on
		// a 10-wide grid; SetSize makes Width and Height equal, so either serves as the count.
		inPosition.x = m_Height * Singleton<EnvironmentGenerator>.Instance.TileScaler;
			
		// Add right border segments
		for (int i = 0; i < m_Width; i++)
		{
			EnvironmentTile spot = CloneTool.Clone<EnvironmentTile>(Singleton<EnvironmentGenerator>.Instance.EnvironmentTile_prefab, m_BorderRightContainer);
			spot.transform.position = inPosition;
			spot.transform.rotation = Quaternion.identity;
			spot.TileRef = new Vector2(m_Height, i);
			
			spot.transform.localScale = Vector3.one * Singleton<EnvironmentGenerator>.Instance.TileScaler;
			spot.AddItem(EnvironmentEnums.eItemType.WALL);
			
			m_BorderTiles.Add(spot);
			
			inPosition.z -= Singleton<EnvironmentGenerator>.Instance.TileScaler;
		}

		// reset
		inPosition = Vector3.zero;
		// The top row sits at z = +TileScaler, one step above row 0 at z = 0.
		inPosition.z = Singleton<EnvironmentGenerator>.Instance.TileScaler;

        // Add top border segments
        for (int i = 0; i < m_Height; i++)
        {
			EnvironmentTile spot = CloneTool.Clone<EnvironmentTile>(Singleton<EnvironmentGenerator>.Instance.EnvironmentTile_prefab, m_BorderTopContainer);
            spot.transform.position = inPosition;
            spot.transform.rotation = Quaternion.identity;
            spot.TileRef = new Vector2(i, -1);
			
            spot.transform.localScale = Vector3.one * Singleton<EnvironmentGenerator>.Instance.TileScaler;
			
			spot.AddItem(EnvironmentEnums.eItemType.WALL);
			
            m_BorderTiles.Add(spot);
		
            inPosition.x += Singleton<EnvironmentGenerator>.Instance.TileScaler;
        }
		
		inPosition = Vector3.zero;
        // The bottom row sits at z = -Width times TileScaler, one step below the last row at
        // -(Width-1) times TileScaler.
        inPosition.z = -m_Width * Singleton<EnvironmentGenerator>.Instance.TileScaler;

        // Add bottom border segments
        for (int i = 0; i < m_Height; i++)
        {
			EnvironmentTile spot = CloneTool.Clone<EnvironmentTile>(Singleton<EnvironmentGenerator>.Instance.EnvironmentTile_prefab, m_BorderBottomContainer);
            spot.transform.position = inPosition;
            spot.transform.rotation = Quaternion.identity;
            spot.TileRef = new Vector2(i, m_Width);
			
            spot.transform.localScale = Vector3.one * Singleton<EnvironmentGenerator>.Instance.TileScaler;
			
			spot.AddItem(EnvironmentEnums.eItemType.WALL);
			
            m_BorderTiles.Add(spot);
			
			inPosition.x += Singleton<EnvironmentGenerator>.Instance.TileScaler;
        }
    }

    /// <summary>
    /// Places one ceiling item per game tile, at the same x and z but lifted to CeilingHeight,
    /// using the selected theme's prefab. The items are not kept in a list, so Clear reaches them
    /// through the container's children.
    /// </summary>
    private void AddCeiling()
    {
        Vector3 inPosition = Vector3.zero;
        inPosition.y = Singleton<EnvironmentGenerator>.Instance.CeilingHeight;
		
        for (int j = 0; j < m_Width; j++)
        {
            for (int i = 0; i < m_Height; i++)
            {
                EnvironmentItem item = CloneTool.Clone<EnvironmentItem>(Singleton<EnvironmentGenerator>.Instance.EnvironmentItems.GetItemFor(EnvironmentEnums.eItemType.CEALING, Singleton<GameManager>.Instance.SelectedTheme), m_CeilingContainer);
				
				
				item.transform.position = inPosition;
				item.transform.rotation = Quaternion.identity;
				item.EnvironmentTileRef = new Vector2(j, i);
				
				item.transform.localScale = Vector3.one * Singleton<EnvironmentGenerator>.Instance.TileScaler;
				
                inPosition.z -= Singleton<EnvironmentGenerator>.Instance.TileScaler;
            }
            inPosition.x += Singleton<EnvironmentGenerator>.Instance.TileScaler;
            // Only x and z change per step, so y keeps CeilingHeight for every item.
            inPosition.z = 0;
        }
    }

    /// <summary>
    /// Moves this transform by half the tile span: with 10 tiles and TileScaler 2 it goes to x =
    /// -9, z = 9, mirroring the far tile position (18, -18) about the origin.
    /// </summary>
    private void CenterGrid()
    {
		Vector3 p = Vector3.zero;
		p.x = -(m_Width-1)*Singleton<EnvironmentGenerator>.Instance.TileScaler*0.5f;
		p.z = (m_Height-1)*Singleton<EnvironmentGenerator>.Instance.TileScaler*0.5f;
		transform.position = p;
    }

    /// <summary>
    /// Game tiles, border tiles and ceiling items are all removed, so the next Draw starts clean.
    /// Destroy takes effect at the end of the frame.
    /// </summary>
    public void Clear()
    {
        for (int i = m_EnvironmentTiles.Count - 1; i >= 0; i--)
        {
            EnvironmentTile tile = m_EnvironmentTiles[i];
			tile.ClearItems (false);
            Object.Destroy(tile.gameObject); // clean up later
        }
		
        m_EnvironmentTiles.Clear();

        for (int i = m_BorderTiles.Count - 1; i >= 0; i--)
            Object.Destroy(m_BorderTiles[i].gameObject);
        m_BorderTiles.Clear();

        foreach (Transform item in m_CeilingContainer)
            Object.Destroy(item.gameObject);
    }

    /// <summary>
    /// Linear search by TileRef. Only coordinates outside the grid, such as (-1, y) or (x, Width),
    /// can match; any other input returns null.
    /// </summary>
    public EnvironmentTile GetBorderTileAt(int x, int y)
    {
        for (int i = 0; i < m_BorderTiles.Count; i++)
        {
            if ((int)m_BorderTiles[i].TileRef.x == x && (int)m_BorderTiles[i].TileRef.y == y)
                return m_BorderTiles[i];
        }

        return null;
    }

    /// <summary>
    /// Returns null outside 0 to Width-1 by 0 to Height-1. The index x times (Width-1) plus y plus
    /// x equals x times Width plus y: on a 10x10 grid, (2,3) gives 18 + 3 + 2 = 23.
    /// </summary>
    public EnvironmentTile GetTileAt(int x, int y)
    {
        if (x < 0 || y < 0 || x > m_Width - 1 || y > m_Height - 1)
            return null;

        return m_EnvironmentTiles[x * (m_Width-1) + y + x];
    }

    /// <summary>
    /// Always returns four entries in the order y-1, x+1, y+1, x-1, with null for any side past the
    /// grid edge, so a caller can tell the direction by its position in the list.
    /// </summary>
    public List<EnvironmentTile> GetNeighbouringTiles(int x, int y)
    {
        List<EnvironmentTile> neighbours = new List<EnvironmentTile>();

        neighbours.Add(y > 0 ? GetTileAt(x, y - 1) : null);
        neighbours.Add(x < m_Width - 1 ? GetTileAt(x + 1, y) : null);
        neighbours.Add(y < m_Height - 1 ? GetTileAt(x, y + 1) : null);
        neighbours.Add(x > 0 ? GetTileAt(x - 1, y) : null);

        return neighbours;
    }
}
