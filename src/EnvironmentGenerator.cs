/*
 * Builds the level from the serialised map string when a level loads, then answers tile lookups
 * for other code. OnLevelWasLoaded sets collision rules, the tile scale and the camera for the
 * mode, then LoadData deserialises the map, sizes and draws the grid, and places each item on its
 * tile. LoadData also opens border tiles beside entrances and exits, links dependent item pairs
 * and finally sizes and scans the pathfinder. The remaining methods wrap EnvironmentGrid lookups,
 * including random picks around a point.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentGenerator : Singleton<EnvironmentGenerator> {
    [SerializeField]
    private GameObject m_Player;

    [SerializeField]
    private EnvironmentGrid m_EnvironmentGrid;

    public EnvironmentTile EnvironmentTile_prefab;

    public EnvironmentItemsList EnvironmentItems;

    public EnvironmentSerialisation EnvironmentSerialise;

    public ColourPool ColoursPool;

    [SerializeField]
    private GameObject m_normalCamera;

    [SerializeField]
    private GameObject m_cardboardCamera;

    [SerializeField]
    private PlayerController m_PlayerController;

    private bool hasBeenInitialised;

    public float OriginalTileSize = 1f;

    public float TileSize = 3f;

    [System.NonSerialized]
    public float TileScaler = 1f;

    public float CeilingHeight = 5f;

    private void OnLevelWasLoaded(int level) {

        // Projectiles pass through each other, and the boss passes through door panels.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("ProjectileColliders"), LayerMask.NameToLayer("ProjectileColliders"));
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Boss"), LayerMask.NameToLayer("DoorPanel"));

        TileScaler = TileSize / OriginalTileSize;

        m_normalCamera.SetActive(Singleton<GameManager>.Instance.CardboardMode == false);
        m_cardboardCamera.SetActive(Singleton<GameManager>.Instance.CardboardMode == true);

        LoadData();

        hasBeenInitialised = true;
    }

    private void LateUpdate() {
        if(!hasBeenInitialised) {
            return;
        }
    }

    public MapSerialisation.BossProperties GetBossProperties() {
        return EnvironmentSerialise.GetBossProperties();
    }

    private void LoadData() {
        EnvironmentSerialise.DeserialiseFromString(Singleton<GameManager>.Instance.MapDataString);

        // The grid must be sized and drawn before the GetTileAt calls below.
        m_EnvironmentGrid.SetSize(EnvironmentSerialise.GetMapProperties().size);
        m_EnvironmentGrid.Draw();

        List<EnvironmentSerialisation.EnvironmentItemInformation> envItems = EnvironmentSerialise.GetEnvironmentItems();

        EnvironmentTile envTile;
        EnvironmentItem envItem;

        // create the environment item along with any dependancy

        int i;

        List<EnvironmentItem> environmentItemsToLinkDependency = new List<EnvironmentItem>();

        List<EnvironmentSerialisation.EnvironmentItemInformation> environmentItemsInfoToLinkDependency = new
            List<EnvironmentSerialisation.EnvironmentItemInformation>();

        for(i = 0; i < envItems.Count; ++i) {
            EnvironmentSerialisation.EnvironmentItemInformation envInfo = envItems[i];

            // Map positions are truncated to whole tile indices.
            envTile = m_EnvironmentGrid.GetTileAt((int)envInfo.position.x, (int)envInfo.position.y);

            envItem = envTile.AddItem(envInfo.type);

            // The boss follows the shared target transform that AIManager moves.
            if(envItem is EnvironmentItemBoss) {
                (envItem as EnvironmentItemBoss).SetAITarget(AIManager.Instance.GetAITarget());
            }

            // set any rotations
            if(envItem is EnvironmentItemRotatable) {
                (envItem as EnvironmentItemRotatable).SetRotation(envInfo.rotation);
            }

            if(envInfo.type == EnvironmentEnums.eItemType.ENTRANCE ||
                envInfo.type == EnvironmentEnums.eItemType.EXIT) {
                // Border tiles sit one cell outside the grid, at -1 or at Width or Height; the
                // first matching edge wins, so an item in a corner clears only the side border.
                if(envTile.TileRef.x == 0) {
                    m_EnvironmentGrid.GetBorderTileAt(-1, (int)envTile.TileRef.y).ClearItems(true);
                } else if((int)envTile.TileRef.x == (m_EnvironmentGrid.Width - 1)) {
                    m_EnvironmentGrid.GetBorderTileAt(m_EnvironmentGrid.Width, (int)envTile.TileRef.y).ClearItems(true);
                } else if(envTile.TileRef.y == 0) {
                    m_EnvironmentGrid.GetBorderTileAt((int)envTile.TileRef.x, -1).ClearItems(true);
                } else if((int)envTile.TileRef.y == (m_EnvironmentGrid.Height - 1)) {
                    m_EnvironmentGrid.GetBorderTileAt((int)envTile.TileRef.x, m_EnvironmentGrid.Height).ClearItems(true);
                }
            }

            if(envInfo.type == EnvironmentEnums.eItemType.ENTRANCE) {
                // The player starts on the entrance tile, facing 90 degrees less than the
                // entrance's rotation.
                m_PlayerController.SetStartPosition(envTile, envInfo.rotation - 90f);
            }

            // Two lists kept at matching indices; linking waits for a second pass because a
            // dependency may point at an item placed later.
            if(envInfo.dependancyType != EnvironmentEnums.eItemType.NONE) {
                environmentItemsToLinkDependency.Add(envItem);
                environmentItemsInfoToLinkDependency.Add(envInfo);
            }
        }

        for(i = 0; i < environmentItemsToLinkDependency.Count; ++i) {
            envItem = environmentItemsToLinkDependency[i];
            // A dependency tile without an item of that type leaves connectedObject null, and the
            // item stays unlinked.
            EnvironmentItem connectedObject = m_EnvironmentGrid.GetTileAt((int)environmentItemsInfoToLinkDependency[i].dependancyPosition.x, 
                                                                          (int)environmentItemsInfoToLinkDependency[i].dependancyPosition.y).
                                                                          GetItemOfType(environmentItemsInfoToLinkDependency[i].dependancyType);
            if(connectedObject == null) {
                continue;
            }

            envItem.DependentChildEnvironmentItem = connectedObject;
            connectedObject.DependentParentEnvironmentItem = envItem;

            // The parent advances the pool with GetNextColour and the child reads GetCurrentColour
            // straight after.
            envItem.UpdateColourOfSecondaryObject(EnvironmentGenerator.Instance.ColoursPool.GetNextColour());
            envItem.DependentChildEnvironmentItem.UpdateColourOfSecondaryObject(EnvironmentGenerator.Instance.ColoursPool.GetCurrentColour());
        }

        // Must follow the grid sizing, since AIManager samples random targets within these
        // dimensions.
        AIManager.Instance.UpdatePathfinderGridSize(m_EnvironmentGrid.Width, m_EnvironmentGrid.Height, TileSize);
        // Also loads the boss properties that AIManager.Start reads.
        AIManager.Instance.ScanPathfinder();
    }

    public List<EnvironmentTile> GetNeighbouringTiles(int x, int y) {
        return m_EnvironmentGrid.GetNeighbouringTiles(x, y);
    }

    public EnvironmentTile GetTileAt(int x, int y) {
        return m_EnvironmentGrid.GetTileAt(x, y);
    }

    public EnvironmentTile GetRandomTile() {
        // The integer Random.Range excludes its upper bound, so indices run from 0 to Width − 1
        // and Height − 1.
        return m_EnvironmentGrid.GetTileAt(Random.Range(0, m_EnvironmentGrid.Width), Random.Range(0, m_EnvironmentGrid.Height));
    }

    public EnvironmentTile GetRandomTileAround(int x, int y, int offset) {
        // Offset 1 at (5, 5) picks x and y from 4 to 6, a 3 × 3 block; near an edge the indices
        // can fall outside the grid.
        return m_EnvironmentGrid.GetTileAt(Random.Range(x- offset, x + offset+ 1), Random.Range(y - offset, y + offset + 1));
    }

    public EnvironmentTile GetRandomTileAroundPlayer(int offset) {
        // Same square pick, centred on the player's current tile.
        return m_EnvironmentGrid.GetTileAt(Random.Range((int)m_PlayerController.GetCurrentTile().TileRef.x - offset,
                                                        (int)m_PlayerController.GetCurrentTile().TileRef.x + offset + 1),
                                           Random.Range((int)m_PlayerController.GetCurrentTile().TileRef.y - offset,
                                                        (int)m_PlayerController.GetCurrentTile().TileRef.y + offset + 1));
    }

    public EnvironmentTile GetPlayerTile() {
        return m_PlayerController.GetCurrentTile();
    }

    public int GetGridSize() {
        // Returns only the width, not the height.
        return m_EnvironmentGrid.Width;
    }
}
