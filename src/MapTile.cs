/*
 * Holds the map items placed on one editor grid tile and keeps the tile's floor, colliders and
 * overlap visuals in step with them. Items are added by cloning either a registered prefab or an
 * existing item. Adding charges the item's price, sets its rotation from the tile's map edge or a
 * free edged slot, and can link a locked door with a key; deleting refunds the price. After each
 * add, delete or clear, the same three refreshes run: UpdateCollider, RemoveFloorIfNeeded and
 * RemoveOverlapItemsIfNeeded. Selection is kept as a highlighted item plus an index for cycling,
 * and button visibility is pushed to UIEditorManager when selection changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapTile : MonoBehaviour
{
    /// <summary>
    /// Hidden by RemoveFloorIfNeeded while any item on the tile has removeFloor set.
    /// </summary>
    [SerializeField] private GameObject m_Floor;
    [SerializeField] private Highlighter m_FloorHighlighter;
    [SerializeField] private GameObject m_ItemsContainer;

    /// <summary>
    /// After UpdateCollider runs, exactly one of these two colliders is active.
    /// </summary>
    [SerializeField] private GameObject m_EmptyCollider;
    [SerializeField] private GameObject m_ItemCollider;

    /// <summary>
    /// Grid coordinates of this tile; compared with 0 and with the grid dimensions minus one to
    /// detect map edges.
    /// </summary>
    [System.NonSerialized] public Vector2 TileRef;
    [System.NonSerialized] public List<MapItem> MapItems;

    /// <summary>
    /// m_selectedItem is the highlighted item; m_selectedItemIndex is the position in MapItems used
    /// by SelectNextItem, where -1 means the next step selects index 0.
    /// </summary>
    private MapItem m_selectedItem;
    private int m_selectedItemIndex;

    /// <summary>
    /// Scratch list rebuilt on every IsEdgedRotationAvailable call; its contents are meaningful
    /// only right after that call.
    /// </summary>
    private List<float> m_edgedItemsRotation;
	
	/// <summary>
	/// Creates the lists before any item can be added, then puts the colliders into the empty-tile
	/// state.
	/// </summary>
	void Awake()
	{
        MapItems = new List<MapItem>();
	    m_selectedItemIndex = -1;
        m_edgedItemsRotation = new List<float>();

	    UpdateCollider();
	}

    /// <summary>
    /// If any item on the tile is WATER, each item's ToRemoveIfOverlapExists object is hidden;
    /// otherwise all of them are shown, so deleting the last water item brings them back.
    /// </summary>
    void RemoveOverlapItemsIfNeeded()
    {
        bool doesItemHaveOverlap = false;

        for (int i = 0; i < MapItems.Count; i++)
        {
            if (MapItems[i].Type == MapEnums.eItemType.WATER)
            {
                doesItemHaveOverlap = true;
                break;
            }

        }


        for (int i = 0; i < MapItems.Count; i++)
        {
            if (MapItems[i].ToRemoveIfOverlapExists != null)
                MapItems[i].ToRemoveIfOverlapExists.SetActive(!doesItemHaveOverlap);
        }

    }

    /// <summary>
    /// The floor is hidden only when at least one item requests it; an empty tile always shows its
    /// floor.
    /// </summary>
    void RemoveFloorIfNeeded()
    {
        if (MapItems.Count > 0 && doesAnyItemRemoveFloor())
        {
            m_Floor.SetActive(false);
        }
        else
        {
            m_Floor.SetActive(true);
        }
    }

    bool doesAnyItemRemoveFloor()
    {
        for (int i = 0; i < MapItems.Count; i++)
        {
            if (MapItems[i].removeFloor)
            {
                return true;
            }
        }

        return false;
    }

    // Modify Item

    public MapItem SelectedItem()
    {
        return m_selectedItem;
    }

    /// <summary>
    /// Clones the prefab the editor registers for itemType into this tile's item container, sets
    /// its rotation, charges its price and refreshes the tile; when andSelect is set it also runs
    /// the locked door and key pairing. Returns the new item.
    /// </summary>
    public MapItem AddItem(MapEnums.eItemType itemType, bool andSelect = true)
    {
        MapItem item = CloneTool.Clone(Singleton<MapEditorManager>.Instance.MapItems.GetItemFor(itemType), m_ItemsContainer.transform);

        if (item is MapItemEdged)
        {
            (item as MapItemEdged).SetRotation(GetNextAvailableEdgedRotation());
        }
        else if (item is MapItemRotatable && item.anchoredToEdgeOfMap)
        {
            // Edge-anchored items face away from the map according to the tile's position. x is
            // tested before y, so the corner tile (0,0) gets 180, and a tile at x = 3, y = 0 on a
            // 10-wide grid gets 270. Interior tiles keep the prefab's rotation.
            if (TileRef.x == 0)
            {
                (item as MapItemRotatable).SetRotation(180);
            }
            else if (TileRef.x == Singleton<MapEditorManager>.Instance.GetGridDimensions().x - 1)
            {
                (item as MapItemRotatable).SetRotation(0);
            }
            else if (TileRef.y == 0)
            {
                (item as MapItemRotatable).SetRotation(270);
            }
            else if (TileRef.y == Singleton<MapEditorManager>.Instance.GetGridDimensions().y - 1)
            {
                (item as MapItemRotatable).SetRotation(90);
            }
        }

        MapItems.Add(item);
        item.MapTileRef = TileRef;

        // Only the cycling index advances here; m_selectedItem itself is not changed.
        if (andSelect)
        {
            m_selectedItemIndex = m_selectedItemIndex + 1;
        }

        // The refreshes run after the item is added to MapItems, so they take it into account.
        UpdateCollider();
        RemoveFloorIfNeeded();
        RemoveOverlapItemsIfNeeded();

        // The price is charged as a negative amount; DeleteItem refunds the same amount as a
        // positive one.
        Singleton<CurrencyEditorManager>.Instance.AddRemoveCoins(-(int)item.Price);

        if (item.hasAnimation)
        {
            // Placing an animated item resets every item of the same type through the editor
            // manager.
            Singleton<MapEditorManager>.Instance.ResetItemsOfType(itemType);

        }

        if (andSelect)
        {
            switch (itemType)
            {
                // A locked door takes the pool's next colour, and the editor is asked to prompt
                // for placing a KEY dependency for this door.
                case MapEnums.eItemType.DOOR_LOCKED:
                    {
                        item.UpdateColourOfSecondaryObject(Singleton<MapEditorManager>.Instance.ColoursPool.GetNextColour());

                        Singleton<MapEditorManager>.Instance.PromptForPlacingDependency(MapEnums.eItemType.KEY, item);

                        break;
                    }
                // A key reuses the pool's current colour instead of drawing a new one. It becomes
                // the child of the editor's DependantPairItem, the UI's active type is cleared,
                // and dependency placement ends.
                case MapEnums.eItemType.KEY:
                    {
                        item.UpdateColourOfSecondaryObject(Singleton<MapEditorManager>.Instance.ColoursPool.GetCurrentColour());

                        Singleton<UIEditorManager>.Instance.SetActiveItem(MapEnums.eItemType.NONE);

                        Singleton<MapEditorManager>.Instance.DependantPairItem.DependentChildMapItem = item;
                        item.DependentParentMapItem = Singleton<MapEditorManager>.Instance.DependantPairItem;
                        Singleton<MapEditorManager>.Instance.isPlacingDependency = false;
                        break;
                    }
            }

        }

        PlaceItemSFX(item.Type);

        return item;
    }

    /// <summary>
    /// Clones an existing item onto this tile, as MoveSelectedItemTo does, keeping its rotation
    /// where possible and carrying over its dependency link. The source item is left in place.
    /// </summary>
    public MapItem AddItem(MapItem mapItem, bool andSelect = true)
    {
        MapItem item = CloneTool.Clone(mapItem, m_ItemsContainer.transform);

        if (item is MapItemRotatable)
        {
            float rotate = 0;

            // Uses the same edge rule as the other AddItem overload: x edges are tested before y
            // edges.
            if (mapItem.anchoredToEdgeOfMap)
            {
                if (TileRef.x == 0)
                {
                    (item as MapItemRotatable).SetRotation(180);
                }
                else if (TileRef.x == Singleton<MapEditorManager>.Instance.GetGridDimensions().x - 1)
                {
                    (item as MapItemRotatable).SetRotation(0);
                }
                else if (TileRef.y == 0)
                {
                    (item as MapItemRotatable).SetRotation(270);
                }
                else if (TileRef.y == Singleton<MapEditorManager>.Instance.GetGridDimensions().y - 1)
                {
                    (item as MapItemRotatable).SetRotation(90);
                }
            }
            else if (mapItem is MapItemEdged)
            {
                // An edged item keeps its old rotation if no edged item on this tile already uses
                // it; otherwise it takes the lowest free multiple of 90. For example, an item at
                // 90 moved onto a tile with edged items at 0 and 90 ends up at 180.
                if (IsEdgedRotationAvailable((mapItem as MapItemEdged).GetRotation()))
                {
                    rotate = (mapItem as MapItemEdged).GetRotation();
                }
                else
                {
                    rotate = GetNextAvailableEdgedRotation();
                }

                (item as MapItemEdged).SetRotation(rotate);
            }
            else if (mapItem is MapItemRotatable)
            {
                // Plain rotatable items copy the source rotation unchanged.
                rotate = (mapItem as MapItemRotatable).GetRotation();
                (item as MapItemRotatable).SetRotation(rotate);
            }
        }

        MapItems.Add(item);
        item.MapTileRef = TileRef;

        if (andSelect)
        {
            m_selectedItemIndex = m_selectedItemIndex + 1;
        }

        UpdateCollider();
        RemoveFloorIfNeeded();
        RemoveOverlapItemsIfNeeded();

        Singleton<CurrencyEditorManager>.Instance.AddRemoveCoins(-(int)item.Price);

        if (item.hasAnimation)
        {
            Singleton<MapEditorManager>.Instance.ResetItemsOfType(item.Type);

        }


        // While a dependency is being placed, the new item becomes the editor's pending pair item.
        if (Singleton<MapEditorManager>.Instance.isPlacingDependency)
        {
            Singleton<MapEditorManager>.Instance.DependantPairItem = item;
        }

        // Repoints the pair at the clone. The far end's back-reference is updated only if it was
        // already set, so a moved door or key stays paired. The parent link is checked first, so
        // an item with both a parent and a child carries over only its parent.
        if (mapItem.DependentParentMapItem != null || mapItem.DependentChildMapItem != null)
        {
            if (mapItem.DependentParentMapItem != null)
            {
                item.DependentParentMapItem = mapItem.DependentParentMapItem;
                if (item.DependentParentMapItem.DependentChildMapItem != null)
                {
                    item.DependentParentMapItem.DependentChildMapItem = item;
                }
            }
            else if (mapItem.DependentChildMapItem != null)
            {
                item.DependentChildMapItem = mapItem.DependentChildMapItem;
                if (item.DependentChildMapItem.DependentParentMapItem != null)
                {
                    item.DependentChildMapItem.DependentParentMapItem = item;
                }
            }
        }

        PlaceItemSFX(item.Type);


        return item;
    }

    /// <summary>
    /// Plays a placement sound at volume 0.1 chosen by item type. Nothing plays while the wallet is
    /// locked, some types play nothing, and a type with no case here throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void PlaceItemSFX(MapEnums.eItemType type)
    {
        if (Singleton<CurrencyEditorManager>.Instance.LockWallet)
            return;

        float vol = 0.1f;

        switch (type)
        {
            case MapEnums.eItemType.NONE:
                break;
            case MapEnums.eItemType.TREASURE:
                break;
            case MapEnums.eItemType.BOSS:
                break;
            case MapEnums.eItemType.ENTRANCE:
                break;
            case MapEnums.eItemType.EXIT:
                break;
            case MapEnums.eItemType.WALL:
                SFX.I.Play2DFrom(SFX.I.EditorPlaceItem, vol);
                break;
            case MapEnums.eItemType.DOOR:
                SFX.I.Play2DFrom(SFX.I.DoorRattle, vol);
                break;
            case MapEnums.eItemType.TRAP_DOOR:
                SFX.I.Play2DFrom(SFX.I.EditorPlaceTrap, vol);
                break;
            case MapEnums.eItemType.SPIKES:
                SFX.I.Play2DFrom(SFX.I.TrapSpikes, vol);
                break;
            case MapEnums.eItemType.SPIKES_TIMED:
                SFX.I.Play2DFrom(SFX.I.TrapSpikes, vol);
                break;
            case MapEnums.eItemType.PENDULUM:
                SFX.I.Play2DFrom(SFX.I.Pendulum, vol);
                break;
            case MapEnums.eItemType.ARCH:
                SFX.I.Play2DFrom(SFX.I.EditorPlaceItem, vol);
                break;
            case MapEnums.eItemType.WATER:
                SFX.I.Play2DFrom(SFX.I.TrapWater, vol);
                break;
            case MapEnums.eItemType.PROJECTILE:
                SFX.I.Play2DFrom(SFX.I.Fireball, vol);
                break;
            case MapEnums.eItemType.CHAINS:
                SFX.I.Play2DFrom(SFX.I.Chains, vol);
                break;
            case MapEnums.eItemType.VOID:
                SFX.I.Play2DFrom(SFX.I.EditorPlaceItem, vol);
                break;
            case MapEnums.eItemType.DOOR_LOCKED:
                SFX.I.Play2DFrom(SFX.I.DoorRattle, vol);
                break;
            case MapEnums.eItemType.KEY:
                SFX.I.Play2DFrom(SFX.I.PickupKey, vol);
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    void PrintEdgeItemsRotation()
    {
        m_edgedItemsRotation.Clear();

        string s = "EdgeItemsRotation: ";
        for(int i=0;i<MapItems.Count;i++)
        {
            if (MapItems[i] is MapItemEdged)
            {
                s += (MapItems[i] as MapItemEdged).GetRotation() + ",";
                m_edgedItemsRotation.Add((MapItems[i] as MapItemEdged).GetRotation());
            }
        }

        print(s);
    }

    /// <summary>
    /// Collects the rotations of every edged item on this tile and returns true if rotationValue is
    /// not among them; an empty tile accepts any value. The match uses exact float equality.
    /// </summary>
    bool IsEdgedRotationAvailable(float rotationValue)
    {
        m_edgedItemsRotation.Clear();

        for (int i = 0; i < MapItems.Count; i++)
        {
            if (MapItems[i] is MapItemEdged)
            {
                m_edgedItemsRotation.Add((MapItems[i] as MapItemEdged).GetRotation());
            }
        }

        if (m_edgedItemsRotation.Count == 0)
            return true;

        return !m_edgedItemsRotation.Contains(rotationValue);
    }

    /// <summary>
    /// Tries 0, 90, 180 and so on until a value is free; with edged items at 0 and 90 it returns
    /// 180. Because the list is finite the loop always ends: with 0, 90, 180 and 270 all taken it
    /// returns 360.
    /// </summary>
    float GetNextAvailableEdgedRotation()
    {
        float value = 0;

        while (!IsEdgedRotationAvailable(value))
        {
            value += 90;
        }

        return value;
    }

    /// <summary>
    /// Destroys every item from last to first, calling PreDestroy on each without any refund, then
    /// refreshes the tile as empty.
    /// </summary>
    public void ClearItems()
    {
        for (int i = MapItems.Count-1; i >= 0; i--)
        {
            MapItems[i].PreDestroy();
            Destroy(MapItems[i].gameObject);
        }
        MapItems.Clear();
        
        UpdateCollider();
        RemoveFloorIfNeeded();
        RemoveOverlapItemsIfNeeded();
    }

    /// <summary>
    /// Returns the first item of itemType in list order, or null. With
    /// whichHasAvailableDependencySlot set, only items with neither a parent nor a child link
    /// qualify.
    /// </summary>
    public MapItem GetItemOfType(MapEnums.eItemType itemType, bool whichHasAvailableDependencySlot=false)
    {
        if (MapItems.Count == 0 || itemType == MapEnums.eItemType.NONE)
            return null;

        for (int i = 0; i < MapItems.Count; i++)
        {
            if (MapItems[i].Type == itemType)
            {
                if (whichHasAvailableDependencySlot)
                {
                    if (MapItems[i].DependentParentMapItem != null || MapItems[i].DependentChildMapItem != null)
                        continue;
                }

                return MapItems[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Checks, in order, edge anchoring, the edged-item limit, and coexistence with every existing
    /// item.
    /// </summary>
    public bool CanAddItem(MapEnums.eItemType itemType)
    {
        if (Singleton<MapEditorManager>.Instance.MapItems.GetItemFor(itemType).anchoredToEdgeOfMap)
        {
           // An edge-anchored type is refused only when the tile lies on neither an x edge nor a y
           // edge. On a 10x10 grid, (5,5) is refused and (5,9) is allowed.
           if(TileRef.x!=0 && TileRef.x!=Singleton<MapEditorManager>.Instance.GetGridDimensions().x-1)
            {
                if(TileRef.y!=0 && TileRef.y!=Singleton<MapEditorManager>.Instance.GetGridDimensions().y-1)
                {
                    return false;
                }
            }
        }

        // An empty tile accepts any type that passed the edge test.
        if (MapItems.Count == 0)
            return true;

        // Edged types are refused once four edged items are present.
        if (Singleton<MapEditorManager>.Instance.MapItems.GetItemFor(itemType) is MapItemEdged && MaxNumberOfEdgedItemsReached())
        {
            return false;
        }

        bool canOverlap = true;

        // Every existing item must accept the new type; a single refusal blocks it.
        for (int i = 0; i < MapItems.Count; i++)
        {
            bool canCoexist = MapItems[i].CanCoexistWith(itemType);

            if (!canCoexist)
            {
                canOverlap = false;
                break;
            }
        }

        return canOverlap;
    }

    /// <summary>
    /// Steps through MapItems in order and highlights the next item; stepping past the last one
    /// unselects. Starting from -1 on a tile with two items, repeated calls select index 0, then 1,
    /// then clear the selection.
    /// </summary>
    public void SelectNextItem()
    {
        m_selectedItemIndex = m_selectedItemIndex + 1;
        if (m_selectedItemIndex > MapItems.Count-1)
        {
            Unselect();
            return;
        }

        // The previous item is unhighlighted only if it differs from the newly selected one.
        if (m_selectedItem != null && m_selectedItem != MapItems[m_selectedItemIndex])
        {
            if(m_selectedItem.highlighter)
                m_selectedItem.highlighter.Highlight(false);
        }

        m_selectedItem = MapItems[m_selectedItemIndex];
        if (m_selectedItem.highlighter)
            m_selectedItem.highlighter.Highlight(true);


        Singleton<UIEditorManager>.Instance.UpdateButtonsVisibility(!m_selectedItem.isPermanent, m_selectedItem.isRotatableOrEdged, true);
    }

    /// <summary>
    /// The type's info is shown even for an item that is not on this tile, but such an item is then
    /// not selected. m_selectedItemIndex is left as it is, so SelectNextItem continues from its old
    /// position.
    /// </summary>
    public void SelectItem(MapItem mapItem)
    {
        // update UI in case we just selected from the UI
        Singleton<UIEditorManager>.Instance.SetInfo(mapItem.Type);

        if (!MapItems.Contains(mapItem))
        {
            return;
        }

        for (int i = MapItems.Count - 1; i >= 0; i--)
        {
            if (MapItems[i].highlighter)
            {
                MapItems[i].highlighter.Highlight(false);
            }
        }

        m_selectedItem = mapItem;
        if (m_selectedItem.highlighter)
            m_selectedItem.highlighter.Highlight(true);

        Singleton<UIEditorManager>.Instance.UpdateButtonsVisibility(!m_selectedItem.isPermanent, m_selectedItem.isRotatableOrEdged, true);
    }

    public void DeleteSelectedItem()
    {
        if (m_selectedItem == null)
            return;

        DeleteItem(m_selectedItem);
    }

    /// <summary>
    /// Refunds the item's price, removes and destroys it, resets the cycling index to -1 and
    /// refreshes the tile. Null is ignored.
    /// </summary>
    public void DeleteItem(MapItem item)
    {
        if (item == null)
            return;

        Singleton<CurrencyEditorManager>.Instance.AddRemoveCoins((int)item.Price);


        // Unity defers Destroy until the end of the frame, so removing the item from MapItems is
        // what makes the refreshes below ignore it.
        MapItems.Remove(item);

        item.PreDestroy();
        Destroy(item.gameObject);

        m_selectedItemIndex = -1;

        UpdateCollider();
        RemoveFloorIfNeeded();
        RemoveOverlapItemsIfNeeded();

        Singleton<UIEditorManager>.Instance.UpdateButtonsVisibility(false, false, false);
    }

    /// <summary>
    /// True once four or more edged items are on the tile, one for each 90-degree rotation.
    /// </summary>
    bool MaxNumberOfEdgedItemsReached()
    {
        int numOfEdged = 0;
        for (int j = 0; j < MapItems.Count; j++)
        {
            if (MapItems[j] is MapItemEdged)
            {
                numOfEdged++;
            }
        }

        if (numOfEdged >= 4)
            return true;

        return false;
    }

    /// <summary>
    /// Turns the selected item by 90 degrees, wrapping 270 back to 0. Edged items skip rotations
    /// used by other edged items and don't turn at all when four edged items are present. Nothing
    /// happens with no selection.
    /// </summary>
    public void RotateSelectedItem()
    {
        float newRotation;

        if (m_selectedItem is MapItemEdged)
        {
            if (MaxNumberOfEdgedItemsReached())
            {
                return;
            }

            newRotation = (m_selectedItem as MapItemEdged).GetRotation() + 90;
            if (newRotation > 270)
                newRotation = 0;

            // The selected item's own rotation is also in the taken list. For example, selected at
            // 0 with another edged item at 90: 90 is taken, 180 is free, so the result is 180. The
            // counter stops after four tries.
            int it = 0;
            while (!IsEdgedRotationAvailable(newRotation))
            {
                newRotation = newRotation + 90;
                if (newRotation >= 360)
                {
                    newRotation = 0;
                }

                it++;
                if (it >= 4)
                    break;
            }

            (m_selectedItem as MapItemEdged).SetRotation(newRotation);
        }
        else if (m_selectedItem is MapItemRotatable)
        {
            newRotation = (m_selectedItem as MapItemRotatable).GetRotation() + 90;
            if (newRotation > 270)
                newRotation = 0;
            (m_selectedItem as MapItemRotatable).SetRotation(newRotation);
        }
    }

    /// <summary>
    /// Clears the selection, every item highlight and the floor highlight, then hides the item
    /// buttons.
    /// </summary>
    public void Unselect()
    {
        m_selectedItemIndex = -1;
        m_selectedItem = null;

        for (int i = MapItems.Count - 1; i >= 0; i--)
        {
            if (MapItems[i].highlighter)
            {
                MapItems[i].highlighter.Highlight(false);
            }
        }

        HighlightFloor(false);

        Singleton<UIEditorManager>.Instance.UpdateButtonsVisibility(false, false, false);
    }

    public void HighlightFloor(bool highlight)
    {
        m_FloorHighlighter.Highlight(highlight);
    }

    /// <summary>
    /// Uses the empty collider when the tile has no items or when every item either removes the
    /// floor or uses the floor collider; a single item with neither flag switches to the item
    /// collider.
    /// </summary>
    public void UpdateCollider()
    {
        if (MapItems.Count > 0)
        {
            bool useEmptyCollider = true;

            for (int i = 0; i < MapItems.Count; i++)
            {
                if (!MapItems[i].removeFloor && !MapItems[i].useFloorCollider)
                {
                    useEmptyCollider = false;
                    break;
                }
            }

            if (useEmptyCollider)
            {
                m_EmptyCollider.SetActive(true);
                m_ItemCollider.SetActive(false);
            }
            else
            {
                m_EmptyCollider.SetActive(false);
                m_ItemCollider.SetActive(true);
            }
        }
        else
        {
            m_EmptyCollider.SetActive(true);
            m_ItemCollider.SetActive(false);

        }
    }

    /// <summary>
    /// Moves by cloning the selected item onto newTile and then deleting it here. AddItem runs
    /// first, while the source item and its dependency links still exist. newTile charges the
    /// clone's price, DeleteItem refunds this item's price, and newTile's cycling index advances.
    /// </summary>
    public MapItem MoveSelectedItemTo(MapTile newTile)
    {
        if (m_selectedItem == null)
            return null;

        if (m_selectedItem.highlighter)
            m_selectedItem.highlighter.Highlight(false);

        HighlightFloor(false);

        MapItem newItem = newTile.AddItem(m_selectedItem);
        DeleteItem(m_selectedItem);

        return newItem;
    }
}
