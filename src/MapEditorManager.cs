using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map editor's core: owns the grid and the item, price and colour lists, turns taps on the
/// grid into placing, selecting and moving items, and loads, saves, clears and extends the map in
/// the current slot.
/// </summary>
public class MapEditorManager : Singleton<MapEditorManager>
{
    #region Public vars

    public MapTile MapTile_prefab;
    public MapItemsList MapItems;
    public MapPriceList MapPrices;
    public ColourPool ColoursPool;
    public MapSerialisation MapSerialise;

    [System.NonSerialized]
    public MapSerialisation.BossProperties BossAbilities;
    [System.NonSerialized]
    public bool InteractionDisabled;
    /// <summary>
    /// Set after a locked door is placed, until its key is placed.
    /// </summary>
    [System.NonSerialized]
    public bool isPlacingDependency;
    [System.NonSerialized]
    public MapItem DependantPairItem;
    /// <summary>
    /// Set by the info popup's Yes, so the next DeleteSelected removes both items of a pair.
    /// </summary>
    [System.NonSerialized]
    public bool DependantPairDeletionConfirmed;

    #endregion

    #region Private SerializedFields

    [SerializeField]
    private MapGrid m_MapGrid;
    [SerializeField]
    private Camera m_EditorCamera;

    #endregion

    #region Private vars

    private MapTile m_SelectedTile;
    private bool m_IsMoving;

    #endregion

    #region Properties

    public int BossLevel
    {
        get
        {
            return ShopManager.PurchasedBossLevel();
        }
    }

    #endregion

    #region Standard Unity Runtime Functions

    void Start()
    {
        LoadCurrentMap();

        // Back from a won play of this map: it may now be shared.
        if (Singleton<GameManager>.Instance.hasJustWon && Singleton<GameManager>.Instance.inEditorMode)
        {
            Singleton<GameManager>.Instance.hasJustWon = false;
            MapSerialise.SetMapComplete(1);
            SaveCurrentMap();
        }
    }

    void Update()
    {
        if (InteractionDisabled || Singleton<UIEditorManager>.Instance.UIButtonIsPressed || !Input.GetMouseButtonDown(0))
        {
            return;
        }

        RaycastHit hit;
        Ray ray = m_EditorCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 1000f, 1 << LayerMask.NameToLayer("MapTile")))
        {
            MapTile tile = hit.collider.GetComponentInParent<MapTile>();
            if (tile != null)
            {
                TileTapped(tile);
            }
        }
    }

    #endregion

    #region Grid input

    private void TileTapped(MapTile tile)
    {
        if (m_IsMoving)
        {
            if (tile != m_SelectedTile && tile.CanAddItem(m_SelectedTile.SelectedItem().Type))
            {
                m_SelectedTile.MoveSelectedItemTo(tile);
            }
            ResetSelections();
            return;
        }

        // Until the key of a locked door is placed, the key is the only item that can be placed.
        MapEnums.eItemType type = isPlacingDependency ? MapEnums.eItemType.KEY : Singleton<UIEditorManager>.Instance.selectedItemType;
        if (type != MapEnums.eItemType.NONE)
        {
            PlaceItem(tile, type);
            return;
        }

        if (tile != m_SelectedTile)
        {
            m_MapGrid.UnselectAll();
            m_SelectedTile = tile;
        }

        // Each tap on the same tile selects its next item, and after the last one nothing.
        tile.SelectNextItem();
        if (tile.SelectedItem() == null)
        {
            m_SelectedTile = null;
        }
        else
        {
            Singleton<UIEditorManager>.Instance.SetInfo(tile.SelectedItem().Type);
        }
    }

    private void PlaceItem(MapTile tile, MapEnums.eItemType type)
    {
        if (!tile.CanAddItem(type))
        {
            return;
        }

        if (!Singleton<CurrencyEditorManager>.Instance.AreThereEnoughCoinsFor((int)MapItems.GetItemFor(type).Price))
        {
            string msg = "There are insufficient coins to place this item." +
                         "\n\nWould you like to buy some more coins?";
            Singleton<UIEditorManager>.Instance.ShowInfoPopup(msg, MapEnums.eMessageType.NOT_ENOUGH_COINS);
            return;
        }

        tile.AddItem(type);
    }

    #endregion

    #region Public Interface

    public Vector2 GetGridDimensions()
    {
        return m_MapGrid.Dimensions;
    }

    public MapEnums.eGridSize GetGridSize()
    {
        return m_MapGrid.Size;
    }

    public bool IsMapShared()
    {
        return MapSerialise.GetMapProperties().Shared == 1;
    }

    public void ResetItemsOfType(MapEnums.eItemType itemType)
    {
        m_MapGrid.ResetItemsOfType(itemType);
    }

    public void PromptForPlacingDependency(MapEnums.eItemType itemType, MapItem item)
    {
        isPlacingDependency = true;
        DependantPairItem = item;
        Singleton<UIEditorManager>.Instance.SetActiveItem(itemType);
    }

    public void ResetSelections()
    {
        m_IsMoving = false;
        m_SelectedTile = null;
        m_MapGrid.UnselectAll();
    }

    public void RotateSelected()
    {
        if (m_SelectedTile != null)
        {
            m_SelectedTile.RotateSelectedItem();
        }
    }

    /// <summary>
    /// Highlights the tiles that can take the selected item; the next tap on one moves it there.
    /// </summary>
    public void MoveSelected()
    {
        if (m_SelectedTile == null || m_SelectedTile.SelectedItem() == null)
        {
            return;
        }

        m_IsMoving = true;
        m_MapGrid.HighlightAvailableTiles(true, m_SelectedTile);
    }

    /// <summary>
    /// Permanent items stay. An item of a door and key pair asks first, and once confirmed both go.
    /// </summary>
    public void DeleteSelected()
    {
        if (m_SelectedTile == null || m_SelectedTile.SelectedItem() == null || m_SelectedTile.SelectedItem().isPermanent)
        {
            return;
        }

        MapItem item = m_SelectedTile.SelectedItem();
        MapItem pairedItem = (item.DependentChildMapItem != null) ? item.DependentChildMapItem : item.DependentParentMapItem;

        if (pairedItem != null)
        {
            if (!DependantPairDeletionConfirmed)
            {
                Singleton<UIEditorManager>.Instance.ShowInfoPopup("This item comes in a pair. Deleting it will also delete the other one. Delete both?", MapEnums.eMessageType.DELETE_DEPENDANCY);
                return;
            }

            DependantPairDeletionConfirmed = false;
            m_MapGrid.GetTileAt((int)pairedItem.MapTileRef.x, (int)pairedItem.MapTileRef.y).DeleteItem(pairedItem);
        }
        else if (isPlacingDependency && item == DependantPairItem)
        {
            // The door goes before its key was placed.
            isPlacingDependency = false;
            DependantPairItem = null;
            Singleton<UIEditorManager>.Instance.SetActiveItem(MapEnums.eItemType.NONE);
        }

        m_SelectedTile.DeleteSelectedItem();
        ResetSelections();
    }

    /// <summary>
    /// Draws the map saved in the current slot, or the default map when the slot is empty.
    /// </summary>
    public void LoadCurrentMap()
    {
        bool wasShared = IsMapShared();
        MapSerialise.Deserialise(true);
        EnableEditModeIfNoLongerShared(wasShared);
        ResetSelections();
        BossAbilities = MapSerialise.GetBossProperties();
        BuildMap(MapSerialise.GetMapProperties().size, MapSerialise.GetMapItems());
    }

    public void SaveCurrentMap()
    {
        MapSerialise.SetMapItems(m_MapGrid.MapTiles);
        MapSerialise.SetMapProperties(m_MapGrid.Size);
        MapSerialise.SetBossProperties(BossAbilities.stamina, BossAbilities.observation, BossAbilities.noise);
        MapSerialise.Serialise(true);
    }

    /// <summary>
    /// A new map of that size with the default items; a 10x10 map is free, larger ones cost their
    /// grid price.
    /// </summary>
    public void ClearMap(MapEnums.eGridSize size)
    {
        if (size != MapEnums.eGridSize.TEN)
        {
            Singleton<CurrencyEditorManager>.Instance.AddRemoveCoins(-(int)MapPrices.GetPriceFor(GridPriceFor(size)));
        }

        bool wasShared = IsMapShared();
        // An empty string gives the serialiser's default map: 10x10, not completed or shared.
        MapSerialise.DeserialiseFromString(string.Empty);
        EnableEditModeIfNoLongerShared(wasShared);
        ResetSelections();
        MapSerialise.SetMapProperties(size);
        BossAbilities = MapSerialise.GetBossProperties();
        BuildMap(size, MoveToNewEdges(MapSerialise.GetMapItems(), MapEnums.eGridSize.TEN, size));
    }

    /// <summary>
    /// Grows the map for its grid price, keeping every item; items anchored to the right or
    /// bottom edge move to the new edge.
    /// </summary>
    public void ExtendMap(MapEnums.eGridSize size)
    {
        Singleton<CurrencyEditorManager>.Instance.AddRemoveCoins(-(int)MapPrices.GetPriceFor(GridPriceFor(size)));

        ResetSelections();
        MapSerialise.SetMapItems(m_MapGrid.MapTiles);
        MapSerialise.SetMapProperties(size);
        BuildMap(size, MoveToNewEdges(MapSerialise.GetMapItems(), m_MapGrid.Size, size));
    }

    public void PlayMap()
    {
        Singleton<SceneTransitionManager>.Instance.LoadScene((int)GS.ePlayVR, false, false, true, 0f);
    }

    public void ExitEditor()
    {
        Singleton<GameManager>.Instance.inEditorMode = false;
        Singleton<SceneTransitionManager>.Instance.LoadScene(3, false, false, true, 0f);
    }

    #endregion

    #region Map building

    /// <summary>
    /// A shared map left the editor read-only; a map that isn't shared makes it editable again.
    /// </summary>
    private void EnableEditModeIfNoLongerShared(bool wasShared)
    {
        if (wasShared && !IsMapShared())
        {
            Singleton<UIEditorManager>.Instance.EnableEditMode();
        }
    }

    private static MapEnums.ePriceType GridPriceFor(MapEnums.eGridSize size)
    {
        return (size == MapEnums.eGridSize.THIRTY) ? MapEnums.ePriceType.GRID_30x30 : MapEnums.ePriceType.GRID_20x20;
    }

    private static int Width(MapEnums.eGridSize size)
    {
        return ((int)size + 1) * 10;
    }

    private List<MapSerialisation.MapItemInformation> MoveToNewEdges(List<MapSerialisation.MapItemInformation> items, MapEnums.eGridSize oldSize, MapEnums.eGridSize newSize)
    {
        List<MapSerialisation.MapItemInformation> result = new List<MapSerialisation.MapItemInformation>();

        for (int i = 0; i < items.Count; i++)
        {
            MapSerialisation.MapItemInformation info = items[i];
            info.position = MoveToNewEdge(info.type, info.position, oldSize, newSize);
            if (info.dependancyType != MapEnums.eItemType.NONE)
            {
                info.dependancyPosition = MoveToNewEdge(info.dependancyType, info.dependancyPosition, oldSize, newSize);
            }
            result.Add(info);
        }

        return result;
    }

    private Vector2 MoveToNewEdge(MapEnums.eItemType type, Vector2 position, MapEnums.eGridSize oldSize, MapEnums.eGridSize newSize)
    {
        if (MapItems.GetItemFor(type).anchoredToEdgeOfMap)
        {
            if (position.x == Width(oldSize) - 1)
            {
                position.x = Width(newSize) - 1;
            }
            if (position.y == Width(oldSize) - 1)
            {
                position.y = Width(newSize) - 1;
            }
        }

        return position;
    }

    /// <summary>
    /// Draws a fresh grid and places the items with their rotations, door and key links and
    /// colours. The wallet is locked meanwhile: nothing is charged and nothing sounds.
    /// </summary>
    private void BuildMap(MapEnums.eGridSize size, List<MapSerialisation.MapItemInformation> items)
    {
        items = new List<MapSerialisation.MapItemInformation>(items);
        Singleton<CurrencyEditorManager>.Instance.LockWallet = true;
        isPlacingDependency = false;
        DependantPairItem = null;

        m_MapGrid.Clear();
        m_MapGrid.SetSize(size);
        m_MapGrid.Draw();
        ColoursPool.Reset();

        List<MapItem> placed = new List<MapItem>();
        for (int i = 0; i < items.Count; i++)
        {
            MapItem item = m_MapGrid.GetTileAt((int)items[i].position.x, (int)items[i].position.y).AddItem(items[i].type, false);
            if (item is MapItemRotatable)
            {
                (item as MapItemRotatable).SetRotation(items[i].rotation);
            }
            placed.Add(item);
        }

        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].dependancyType == MapEnums.eItemType.NONE)
            {
                continue;
            }

            MapItem child = m_MapGrid.GetTileAt((int)items[i].dependancyPosition.x, (int)items[i].dependancyPosition.y).GetItemOfType(items[i].dependancyType, true);
            if (child == null)
            {
                continue;
            }
            placed[i].DependentChildMapItem = child;
            child.DependentParentMapItem = placed[i];

            placed[i].UpdateColourOfSecondaryObject(ColoursPool.GetNextColour());
            child.UpdateColourOfSecondaryObject(ColoursPool.GetCurrentColour());
        }

        Singleton<CurrencyEditorManager>.Instance.LockWallet = false;
    }

    #endregion
}
