using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityStandIn;
using static Kit;
using Item = MapEnums.eItemType;

public static partial class SceneList
{
    /// <summary>The map items: class, caption, price, material and the settings that make
    /// MapTile's rules.</summary>
    sealed class ItemSpec
    {
        public Item Type;
        public string Name;
        public MapEnums.ePriceType Price;
        public MapEnums.eMaterialType Material;
        public string Kind = "plain";
        public bool Permanent, Anchored, RemoveFloor, NotInInventory, Flat, Animated, Coloured, HasBase;
        public string Description;
    }

    static readonly ItemSpec[] Items =
    {
        new ItemSpec { Type = Item.TREASURE, Name = "Treasure", Price = MapEnums.ePriceType.NONE, Material = MapEnums.eMaterialType.TREASURE, Kind = "rotatable", Permanent = true, Flat = true, Description = "The treasure. Stare at it to take it, then leave by the exit." },
        new ItemSpec { Type = Item.BOSS, Name = "Boss", Price = MapEnums.ePriceType.NONE, Material = MapEnums.eMaterialType.BOSS, Permanent = true, Description = "Where the boss starts its hunt." },
        new ItemSpec { Type = Item.ENTRANCE, Name = "Entrance", Price = MapEnums.ePriceType.NONE, Material = MapEnums.eMaterialType.ENTRANCE, Kind = "rotatable", Permanent = true, Anchored = true, Description = "The way in, on the edge of the map." },
        new ItemSpec { Type = Item.EXIT, Name = "Exit", Price = MapEnums.ePriceType.NONE, Material = MapEnums.eMaterialType.EXIT, Kind = "rotatable", Permanent = true, Anchored = true, Description = "The way out, on the edge of the map." },
        new ItemSpec { Type = Item.WALL, Name = "Wall", Price = MapEnums.ePriceType.WALL, Material = MapEnums.eMaterialType.WALL, Description = "A wall. Nothing passes." },
        new ItemSpec { Type = Item.DOOR, Name = "Door", Price = MapEnums.ePriceType.DOOR, Material = MapEnums.eMaterialType.DOOR, Kind = "edged", Description = "A door on the edge of a tile. It opens as you pass." },
        new ItemSpec { Type = Item.TRAP_DOOR, Name = "Trap door", Price = MapEnums.ePriceType.TRAP_DOOR, Material = MapEnums.eMaterialType.TRAP_DOOR, Kind = "rotatable", RemoveFloor = true, Flat = true, Description = "A trap door. Step on it and fall." },
        new ItemSpec { Type = Item.SPIKES, Name = "Spikes", Price = MapEnums.ePriceType.SPIKES, Material = MapEnums.eMaterialType.SPIKES, Flat = true, HasBase = true, Description = "Spikes that drop on whoever steps here." },
        new ItemSpec { Type = Item.SPIKES_TIMED, Name = "Timed spikes", Price = MapEnums.ePriceType.SPIKES_TIMED, Material = MapEnums.eMaterialType.SPIKES, Animated = true, HasBase = true, Description = "Spikes that fall and rise again in turn." },
        new ItemSpec { Type = Item.PENDULUM, Name = "Pendulum", Price = MapEnums.ePriceType.PENDULUM, Material = MapEnums.eMaterialType.PENDULUM, Kind = "rotatable", Animated = true, Description = "A swinging blade. Pass between its swings." },
        new ItemSpec { Type = Item.ARCH, Name = "Arch", Price = MapEnums.ePriceType.ARCH, Material = MapEnums.eMaterialType.ARCH, Kind = "edged", Description = "An open arch on the edge of a tile." },
        new ItemSpec { Type = Item.WATER, Name = "Water", Price = MapEnums.ePriceType.WATER, Material = MapEnums.eMaterialType.WATER, RemoveFloor = true, Flat = true, Description = "Water. The boss hears you splash." },
        new ItemSpec { Type = Item.PROJECTILE, Name = "Fireball", Price = MapEnums.ePriceType.PROJECTILE, Material = MapEnums.eMaterialType.PROJECTILE_WALL, Kind = "projectile", Description = "A wall that shoots fireballs." },
        new ItemSpec { Type = Item.CHAINS, Name = "Chains", Price = MapEnums.ePriceType.CHAINS, Material = MapEnums.eMaterialType.CHAINS, Flat = true, Description = "Hanging chains. The boss hears them rattle." },
        new ItemSpec { Type = Item.VOID, Name = "Void", Price = MapEnums.ePriceType.VOID, Material = MapEnums.eMaterialType.VOID, RemoveFloor = true, Flat = true, Description = "A bottomless pit." },
        new ItemSpec { Type = Item.DOOR_LOCKED, Name = "Locked door", Price = MapEnums.ePriceType.DOOR_KEY, Material = MapEnums.eMaterialType.DOOR, Kind = "edged", Coloured = true, Description = "A locked door. Place its key next." },
        new ItemSpec { Type = Item.KEY, Name = "Key", Price = MapEnums.ePriceType.NONE, Material = MapEnums.eMaterialType.KEY, NotInInventory = true, Flat = true, Coloured = true, Description = "The key of a locked door of the same colour." },
    };

    static readonly Item[] Edged = { Item.DOOR, Item.ARCH, Item.DOOR_LOCKED };
    static readonly Item[] BesideEdges = { Item.TREASURE, Item.KEY, Item.BOSS, Item.WATER, Item.CHAINS, Item.TRAP_DOOR, Item.SPIKES, Item.SPIKES_TIMED, Item.PENDULUM };
    static readonly Item[] InWater = { Item.TREASURE, Item.KEY, Item.BOSS, Item.CHAINS, Item.SPIKES, Item.SPIKES_TIMED };

    /// <summary>Which items may share a tile (both ways): doors and arches stand on the edges
    /// beside floor items and traps, and water lies under items that don't fill the tile.</summary>
    static List<Item> CanCoexistWith(Item type)
    {
        List<Item> with = new List<Item>();
        bool edged = System.Array.IndexOf(Edged, type) >= 0;
        if (edged) { with.AddRange(Edged); with.AddRange(BesideEdges); }
        if (System.Array.IndexOf(BesideEdges, type) >= 0) with.AddRange(Edged);
        if (type == Item.WATER) with.AddRange(InWater);
        if (System.Array.IndexOf(InWater, type) >= 0) with.Add(Item.WATER);
        return with;
    }

    static readonly (MapEnums.ePriceType type, float price)[] Prices =
    {
        (MapEnums.ePriceType.WALL, 1), (MapEnums.ePriceType.DOOR, 2), (MapEnums.ePriceType.TRAP_DOOR, 3),
        (MapEnums.ePriceType.SPIKES, 3), (MapEnums.ePriceType.SPIKES_TIMED, 4), (MapEnums.ePriceType.PENDULUM, 5),
        (MapEnums.ePriceType.ARCH, 2), (MapEnums.ePriceType.WATER, 2), (MapEnums.ePriceType.PROJECTILE, 5),
        (MapEnums.ePriceType.CHAINS, 2), (MapEnums.ePriceType.VOID, 1), (MapEnums.ePriceType.DOOR_KEY, 5),
        (MapEnums.ePriceType.GRID_20x20, 50), (MapEnums.ePriceType.GRID_30x30, 100), (MapEnums.ePriceType.BOSS_ABILITY_BAR, 10),
    };

    static void EditorScene() => Editor(false);

    static void EditorSceneVR() => Editor(true);

    /// <summary>Scenes 1 and 7: the map editor, with the phone's camera or the Cardboard's.</summary>
    static void Editor(bool cardboard)
    {
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("ProjectileColliders"), LayerMask.NameToLayer("MapTile"));

        MapEditorManager editor = Make<MapEditorManager>("MapEditorManager");
        Transform t = editor.transform;
        editor.MapItems = Make<MapItemsList>("MapItemsList", t);
        List<MapItemsList.MapItemEntry> entries = new List<MapItemsList.MapItemEntry>();
        foreach (ItemSpec spec in Items) entries.Add(new MapItemsList.MapItemEntry { type = spec.Type, mapItem = MapItemPrefab(spec) });
        editor.MapItems.mapItemsList = entries.ToArray();
        editor.MapPrices = Make<MapPriceList>("MapPriceList", t);
        List<MapPriceList.MapPriceEntry> prices = new List<MapPriceList.MapPriceEntry>();
        foreach ((MapEnums.ePriceType type, float price) in Prices) prices.Add(new MapPriceList.MapPriceEntry { type = type, price = price });
        editor.MapPrices.mapPriceList = prices.ToArray();
        editor.ColoursPool = Make<ColourPool>("ColourPool", t);
        Set(editor.ColoursPool, "m_Colours", new List<Color> { new Color(1, 0, 0, 1), new Color(0, 0.6f, 1, 1), new Color(0, 1, 0, 1), new Color(1, 0.8f, 0, 1), new Color(0.7f, 0, 1, 1) });
        editor.MapSerialise = Make<MapSerialisation>("MapSerialisation", t);
        editor.MapTile_prefab = MapTilePrefab();

        MapGrid grid = Make<MapGrid>("MapGrid", t);
        Set(grid, "m_TilesContainer", Obj("Tiles", grid.transform).transform);
        foreach (string edge in new[] { "Right", "Left", "Top", "Bottom" })
            Set(grid, "m_BorderCollider" + edge, Make<BoxCollider>("Border" + edge, grid.transform).gameObject);
        Set(editor, "m_MapGrid", grid);

        Make<CurrencyEditorManager>("CurrencyEditorManager");
        CameraEditorManager cameras = Make<CameraEditorManager>("CameraEditorManager");
        Transform side = Obj("SideView", cameras.transform, 0, 12, -12).transform;
        side.localRotation = Quaternion.Euler(45, 0, 0);
        Transform top = Obj("TopView", cameras.transform, 0, 31.1769f, 0).transform;
        top.localRotation = Quaternion.Euler(90, 0, 0);
        Set(cameras, "m_SideView", side);
        Set(cameras, "m_TopView", top);
        Camera camera;
        if (cardboard)
        {
            Cardboard rig = Make<Cardboard>("CardboardMain");
            camera = Make<Camera>("EditorCamera", Make<CardboardHead>("Head", rig.transform).transform);
            Set(cameras, "m_Camera", rig.transform);
        }
        else
        {
            camera = Make<Camera>("EditorCamera");
            Set(cameras, "m_Camera", camera.transform);
        }
        camera.tag = "MainCamera";
        Set(editor, "m_EditorCamera", camera);
        Make<Light>("MainLight", null, 0, 10, 0).tag = "MainLight";

        ShopManager shop = Make<ShopManager>("ShopManager");
        shop.StoreData = new TextAsset(new StreamReader(typeof(ShopManager).Assembly.GetManifestResourceStream("StoreData.txt")).ReadToEnd());
        Make<AdManager>("AdManager");
        EditorUI(shop);
    }

    static MapTile MapTilePrefab()
    {
        MapTile tile = Make<MapTile>("MapTile");
        GameObject floor = Obj("Floor", tile.transform);
        Add<MeshRenderer>(floor).sharedMaterial = Mat("Floor");
        Highlighter floorHighlighter = Add<Highlighter>(floor);
        Set(floorHighlighter, "m_materialType", MapEnums.eMaterialType.FLOOR);
        Set(tile, "m_Floor", floor);
        Set(tile, "m_FloorHighlighter", floorHighlighter);
        Set(tile, "m_ItemsContainer", Obj("Items", tile.transform));
        BoxCollider empty = Make<BoxCollider>("EmptyCollider", tile.transform);
        empty.size = new Vector3(1, 0.1f, 1);
        BoxCollider full = Make<BoxCollider>("ItemCollider", tile.transform);
        full.size = new Vector3(1, 1, 1);
        full.center = new Vector3(0, 0.5f, 0);
        empty.gameObject.layer = full.gameObject.layer = LayerMask.NameToLayer("MapTile");
        Set(tile, "m_EmptyCollider", empty.gameObject);
        Set(tile, "m_ItemCollider", full.gameObject);
        return Engine.MakePrefab(tile);
    }

    static MapItem MapItemPrefab(ItemSpec spec)
    {
        GameObject go = Obj("Item_" + spec.Type);
        MapItem item;
        switch (spec.Kind)
        {
            case "rotatable": item = Add<MapItemRotatable>(go); break;
            case "edged": item = Add<MapItemEdged>(go); break;
            case "projectile": item = Add<MapItemProjectile>(go); break;
            default: item = Add<MapItem>(go); break;
        }
        item.Name = spec.Name;
        item.Type = spec.Type;
        item.PriceType = spec.Price;
        item.Description = spec.Description;
        item.SpriteName = "item_" + spec.Type.ToString().ToLowerInvariant();
        item.isPermanent = spec.Permanent;
        item.anchoredToEdgeOfMap = spec.Anchored;
        item.removeFloor = spec.RemoveFloor;
        item.dontIncludeInInventory = spec.NotInInventory;
        item.useFloorCollider = spec.Flat;
        Set(item, "m_CanCoexistWith", CanCoexistWith(spec.Type));
        if (spec.Animated) Add<Animator>(go).defaultState = "Animation";

        // Edged items stand on the tile's +x edge and turn to the others.
        float x = spec.Kind == "edged" ? 0.45f : 0f;
        item.Object3D = Model<MapItem3D>("Model", go.transform, spec.Material, x);
        if (!spec.Flat) Add<BoxCollider>(item.Object3D.gameObject).size = new Vector3(spec.Kind == "edged" ? 0.1f : 1f, 1, 1);
        // Under the model, out of the highlighter's reach, so the pair's colour stays.
        if (spec.Coloured) item.SecondaryObject3D = Model<MapItem3D>("Colour", item.Object3D.transform, spec.Material, 0);
        if (spec.HasBase) item.ToRemoveIfOverlapExists = Model<MapItem3D>("Base", go.transform, MapEnums.eMaterialType.GENERIC, 0).gameObject;
        if (spec.Type == Item.PROJECTILE)
        {
            Set(item, "m_Turret", Obj("Turret", go.transform, 0.65f, 0.5f, 0));
            Set(item, "m_Projectile_prefab", Fireball<MapItemProjectileSphere>());
        }
        item.highlighter = Add<Highlighter>(go);
        Set(item.highlighter, "m_materialType", spec.Material);
        return Engine.MakePrefab(item);
    }

    static T Model<T>(string name, Transform parent, MapEnums.eMaterialType material, float x) where T : Component
    {
        T model = Make<T>(name, parent, x, 0.5f, 0);
        Add<MeshRenderer>(model.gameObject).sharedMaterial = Mat(material.ToString());
        return model;
    }

    /// <summary>A fireball: a small body on the projectiles' layer.</summary>
    static T Fireball<T>() where T : Component
    {
        T ball = Make<T>("Fireball");
        Add<BoxCollider>(ball.gameObject).size = new Vector3(0.2f, 0.2f, 0.2f);
        Add<Rigidbody>(ball.gameObject);
        Add<MeshRenderer>(ball.gameObject).sharedMaterial = Mat("Fireball");
        ball.gameObject.layer = LayerMask.NameToLayer("ProjectileColliders");
        return Engine.MakePrefab(ball);
    }
}
