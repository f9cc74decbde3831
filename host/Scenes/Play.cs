/*
 * Builds the play scene, the remove-headset scene and the win scene, wiring components together by
 * setting their fields. PlayScene makes the level generator and fills it with one item prefab per
 * item type from EnvironmentItemPrefab. It also makes the player with both a normal camera and a
 * Cardboard camera, and the stare, death, AI and sound managers that hold references to that
 * player. It then hands the Cardboard head to PlayUI so the VR HUD can ride it. Item prefabs are
 * laid out in a 1-unit tile space, so their offsets are fractions of a tile, and Gaze, Part and
 * Model are shared builders for stare-to-choose items and rendered parts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;
using static Kit;
using Env = EnvironmentEnums.eItemType;

public static partial class SceneList
{
    /// <summary>
    /// Eye height in the prefabs' 1-unit space: 0.9 / 7 ≈ 0.129 local, which the 7× tile scale
    /// turns back into 0.9 world units.
    /// </summary>
    const float EyeLocal = 0.9f / 7f;

    /// <summary>Scene 2: a map played. Tiles are 7 units (1-unit prefabs scaled by 7), the
    /// ceiling two tiles up.</summary>
    static void PlayScene()
    {
        // Gaze puts its boxes on the look timers' layer, so with this pair ignored, anything on
        // the projectile layer passes through those boxes instead of striking them.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("ProjectileColliders"), LayerMask.NameToLayer("LookTimerCollisionObjects"));
        Make<GameBalancing>("GameBalancing");
        // ApplyVIsualSettings finds this light by the MainLight tag to set its intensity, so the
        // tag must match that lookup.
        Make<Light>("MainLight", null, 0, 20, 0).tag = "MainLight";
        Make<ApplyVIsualSettings>("VisualSettings");
        Make<DeathTarget>("DeathTarget", null, 0, 1, 0);

        EnvironmentGenerator generator = Make<EnvironmentGenerator>("EnvironmentGenerator");
        // The ratio TileSize / OriginalTileSize (7 / 1) is the scale between prefab space and
        // world space, and the ceiling height of 14 is 2 × 7.
        generator.TileSize = 7f;
        generator.OriginalTileSize = 1f;
        generator.CeilingHeight = 14f;
        Transform g = generator.transform;
        generator.EnvironmentSerialise = Make<EnvironmentSerialisation>("EnvironmentSerialisation", g);
        generator.ColoursPool = Make<ColourPool>("ColourPool", g);
        Set(generator.ColoursPool, "m_Colours", new List<Color> { new Color(1, 0, 0, 1), new Color(0, 0.6f, 1, 1), new Color(0, 1, 0, 1), new Color(1, 0.8f, 0, 1) });
        generator.EnvironmentItems = Make<EnvironmentItemsList>("EnvironmentItemsList", g);
        List<EnvironmentItemsList.EnvironmentItemEntry> items = new List<EnvironmentItemsList.EnvironmentItemEntry>();
        // Builds one entry per item type except NONE, each holding a single prefab; a type with no
        // case in EnvironmentItemPrefab still gets an entry, with the default Ceiling model.
        foreach (Env type in System.Enum.GetValues(typeof(Env)))
            if (type != Env.NONE) items.Add(new EnvironmentItemsList.EnvironmentItemEntry { type = type, environmentItem = new List<EnvironmentItem> { EnvironmentItemPrefab(type) } });
        generator.EnvironmentItems.environmentItemsList = items.ToArray();
        EnvironmentTile tile = Make<EnvironmentTile>("EnvironmentTile");
        Set(tile, "m_FloorContainer", Obj("Floor", tile.transform));
        Set(tile, "m_ItemsContainer", Obj("Items", tile.transform));
        // The tile, with its Floor and Items containers set, becomes the generator's tile prefab.
        generator.EnvironmentTile_prefab = Engine.MakePrefab(tile);
        EnvironmentGrid grid = Make<EnvironmentGrid>("EnvironmentGrid", g);
        foreach (string part in new[] { "Tiles", "Ceiling", "BorderRight", "BorderLeft", "BorderTop", "BorderBottom" })
            Set(grid, "m_" + (part == "Tiles" ? "TilesContainer" : part == "Ceiling" ? "CeilingContainer" : part + "Container"), Obj(part, grid.transform).transform);
        Set(generator, "m_EnvironmentGrid", grid);

        // The player: its root turns with the view, the cameras and the blink cover ride on it.
        PlayerController player = Make<PlayerController>("Player");
        GameObject p = player.gameObject;
        p.layer = LayerMask.NameToLayer("Player");
        // A flat 1 × 0.15 × 1 box as the player's body.
        Add<BoxCollider>(p).size = new Vector3(1f, 0.15f, 1f);
        Add<Rigidbody>(p);
        PlayerInventory inventory = Add<PlayerInventory>(p);
        PlayerCameraController look = Add<PlayerCameraController>(p);
        Transform container = Obj("CameraContainer", p.transform).transform;
        Camera normalCamera = Make<Camera>("NormalCamera", container);
        // Both this camera and the VR camera carry the MainCamera tag.
        normalCamera.tag = "MainCamera";
        Transform cursorNormal = Obj("CursorNormal", normalCamera.transform).transform;
        Cardboard cardboard = Make<Cardboard>("CardboardMain", p.transform);
        CardboardHead head = Make<CardboardHead>("Head", cardboard.transform);
        Camera vrCamera = Make<Camera>("VRCamera", head.transform);
        vrCamera.tag = "MainCamera";
        Transform cursorVR = Obj("CursorVR", vrCamera.transform).transform;
        // Each camera gets its own inventory container as a child, so held items sit in front of
        // whichever view is in use.
        Set(inventory, "m_InventoryItemsContainerNormal", Obj("InventoryNormal", normalCamera.transform).transform);
        Set(inventory, "m_InventoryItemsContainerVR", Obj("InventoryVR", vrCamera.transform).transform);
        Set(look, "m_Player", p.transform);
        // The look controller turns the normal camera through its container rather than through
        // the camera itself.
        Set(look, "m_CameraContainerNormal", container);
        Set(look, "m_LookDownPauseThreshold", -30f);
        Set(look, "m_Sway", true);
        Set(player, "normalCamera", normalCamera);
        Set(player, "vrCamera", vrCamera);
        Set(player, "m_PlayerCameraController", look);
        Set(player, "m_PlayerInventory", inventory);
        // The blink cover sits 0.3 along the player's local z and carries two materials, an
        // overlay and a cover, plus the death, blood and win textures.
        BlinkEffect blink = Make<BlinkEffect>("BlinkCover", p.transform, 0, 0, 0.3f);
        Add<MeshRenderer>(blink.gameObject).sharedMaterials = new[] { Mat("BlinkOverlay"), Mat("BlinkCover") };
        blink.playerController = player;
        blink.DeathTexture = Tex("Death");
        blink.BloodTexture = Tex("Blood");
        blink.WinTexture = Tex("Win");
        // The generator is given the player and both camera roots: the normal camera's object and
        // the Cardboard object, not the VR camera itself.
        Set(generator, "m_Player", p);
        Set(generator, "m_PlayerController", player);
        Set(generator, "m_normalCamera", normalCamera.gameObject);
        Set(generator, "m_cardboardCamera", cardboard.gameObject);

        StareManager stare = Make<StareManager>("StareManager");
        // Each cursor is a child of its own camera, so the stare manager gets one cursor per view.
        Set(stare, "m_CursorNormal", cursorNormal);
        Set(stare, "m_CursorVR", cursorVR);
        Set(stare, "m_PlayerInventory", inventory);
        Set(stare, "m_PlayerController", player);
        Set(Make<DeathManager>("DeathManager"), "m_playerController", player);

        AIManager ai = Make<AIManager>("AIManager");
        // The pathfinder is added to the AI manager's own object.
        Set(ai, "m_Pathfinder", Add<AstarPath>(ai.gameObject));
        Set(ai, "m_AITarget", Obj("AITarget").transform);
        Set(ai, "m_PlayerController", p.transform);
        // The AI gets both the player root and the Cardboard head.
        Set(ai, "m_Head", head.transform);

        PlayerSoundController sounds = Make<PlayerSoundController>("PlayerSoundController");
        sounds.Ambience = Make<AudioSource>("AmbienceSource", sounds.transform);
        sounds.Breath = Make<AudioSource>("BreathSource", sounds.transform);
        Make<Ambience>("Ambience");

        // The VR HUD built there is parented to this head, so it follows where the Cardboard view
        // looks.
        PlayUI(head.transform);
    }

    /// <summary>The game's NGUI: the pause button, the pause and death papers, and the Cardboard
    /// HUD, whose items are chosen by staring at them.</summary>
    static void PlayUI(Transform head)
    {
        GameObject root = Obj("UI Root (Game)");
        UIMainGameManager ui = Add<UIMainGameManager>(root);
        // Each On("X") is an event delegate that calls the UIMainGameManager method named X, so
        // each name must match a method there.
        EventDelegate On(string method) => Call(ui, method);
        Camera uiCamera = Make<Camera>("UICamera", root.transform);
        Add<UICamera>(uiCamera.gameObject);
        Set(ui, "m_camera", uiCamera);
        Set(ui, "m_UIRenderTexture", new RenderTexture("UIRenderTexture"));

        GameObject buttons = Obj("GameButtons", root.transform);
        // The pause button sits near the top-right corner of the UI space, at (850, 450), and
        // opens the normal pause menu.
        Button("Button_Pause", buttons.transform, 850, 450, "Pause", On("ShowMenuNormal"));
        Set(ui, "m_UIButtons", buttons);

        GameObject panel = Obj("PausePanel", root.transform);
        GameObject paperPause = Obj("PaperPause", panel.transform);
        Add<DeadRemover>(Label("Paused", paperPause.transform, "Paused", 0, 250).gameObject);
        // The resume button is kept because DeadLabel below is given its object as CloseButton.
        UIButton resume = Button("Button_Resume", paperPause.transform, 0, 100, "Resume", On("HideMenuNormal"));
        GameObject paperDead = Obj("PaperDead", panel.transform);
        Make<UISprite>("DeadPaper", paperDead.transform).spriteName = "paper_dead";
        Add<DeadLabel>(Label("DeadLabel", panel.transform, "You are dead", 0, 250).gameObject).CloseButton = resume.gameObject;
        // Restart and Exit are children of the panel, not of either paper, so they show under both
        // the pause paper and the dead paper.
        Button("Button_Restart", panel.transform, 0, -50, "Restart", On("RestartSelected"));
        UIButton exit = Button("Button_Exit", panel.transform, 0, -200, "Exit", On("ExitSelected"));
        // DeadMover gets a spot at y -120, 80 above the exit button's y of -200.
        Add<DeadMover>(exit.gameObject).Target = Obj("DeadExitSpot", panel.transform, 0, -120);
        Set(ui, "m_PausePanelNormal", panel);
        Set(ui, "m_PaperPause", paperPause);
        Set(ui, "m_PaperDead", paperDead);
        // The one dead-tint widget is the DeadPaper sprite, the only UISprite under the dead
        // paper.
        Set(ui, "m_DeadTintObjects", new UIWidget[] { paperDead.GetComponentInChildren<UISprite>() });

        // The Cardboard HUD rides the head (its LockView keeps the pitch, the yaw follows), so
        // its items stand one above another and are chosen by staring up or down.
        GameObject hud = Obj("VRHUD", head);
        Set(ui, "m_VRHUDContainer", hud);
        Set(ui, "m_VRHUDAnimator", Add<Animator>(hud));
        // The nesting is VRHUD, then VRHUDLock, then VRHUDContent, and LockView goes on the middle
        // object, the content's parent.
        GameObject content = Obj("VRHUDContent", Obj("VRHUDLock", hud.transform).transform);
        Add<LockView>(content.transform.parent.gameObject);
        Set(ui, "m_VRHUDContent", content);
        GameObject vrPanel = Obj("VRPausePanel", content.transform);
        Set(ui, "m_PausePanelVR", vrPanel);
        List<SpriteLookTimer> timers = new List<SpriteLookTimer>();
        // The three gaze items stand 2 in front of the head at y 0.8, 0 and -0.8; with boxes 0.5
        // tall, that leaves a 0.3 gap between neighbours, so each can be stared at alone.
        foreach ((string name, string message, float y) in new[] { ("VRRestart", "RestartGame", 0.8f), ("VRExit", "ExitGame", 0f), ("VRClose", "CloseVRMenu", -0.8f) })
            timers.Add(Gaze(name, vrPanel.transform, new Vector3(0, y, 2f), new Vector3(0.5f, 0.5f, 0.1f), message));
        Set(ui, "m_VRLookTimers", timers);
    }

    /// <summary>Something chosen by staring at it for two seconds: a look timer that sends its
    /// message, on a collider on the look timers' layer.</summary>
    static SpriteLookTimer Gaze(string name, Transform parent, Vector3 at, Vector3 size, string message)
    {
        GameObject go = Obj(name, parent, at.x, at.y, at.z);
        // This layer is the one PlayScene sets to ignore projectile collisions.
        go.layer = LayerMask.NameToLayer("LookTimerCollisionObjects");
        BoxCollider box = Add<BoxCollider>(go);
        box.size = size;
        // A trigger, so the box can be hit by a stare without blocking movement.
        box.isTrigger = true;
        SpriteLookTimer timer = Add<SpriteLookTimer>(go);
        // The timer sends the message named here when it completes, for example "StartGame" from
        // the entrance.
        timer.EventFunctionName = message;
        timer.NGUISprite = Make<UI2DSprite>("Timer", go.transform);
        // The collision item links back to its timer, so a hit on this box can reach the timer.
        Add<LookTimerCollisionItem>(go).LookTimer = timer;
        return timer;
    }

    /// <summary>
    /// Makes a T on a new object at the given position, with a MeshRenderer using the named
    /// material; it adds a box collider only when a size is given and sets a layer only when a
    /// layer name is given, otherwise the default layer stays.
    /// </summary>
    static T Part<T>(string name, Transform parent, Vector3 at, string material, Vector3? collider = null, string layer = null) where T : Component
    {
        T part = Make<T>(name, parent, at.x, at.y, at.z);
        Add<MeshRenderer>(part.gameObject).sharedMaterial = Mat(material);
        if (collider.HasValue) Add<BoxCollider>(part.gameObject).size = collider.Value;
        if (layer != null) part.gameObject.layer = LayerMask.NameToLayer(layer);
        return part;
    }

    /// <summary>
    /// The model's name doubles as its material name, so Model("Chest", ...) renders with material
    /// "Chest".
    /// </summary>
    static EnvironmentItem3D Model(string name, Transform parent, Vector3 at, Vector3? collider = null, string layer = null) =>
        Part<EnvironmentItem3D>(name, parent, at, name, collider, layer);

    /// <summary>The trigger a move's ray crosses on a door's edge (the tile's local +x side).</summary>
    static GameObject EdgeTrigger(Transform parent, float y)
    {
        // x = 0.5 is the tile's +x edge in 1-unit space, where door panels stand.
        BoxCollider trigger = Make<BoxCollider>("Trigger", parent, 0.5f, y, 0);
        // The box is thin across the edge (0.1) and covers the full tile depth (1), so a move
        // crossing the edge passes through it.
        trigger.size = new Vector3(0.1f, 0.3f, 1f);
        trigger.isTrigger = true;
        return trigger.gameObject;
    }

    /// <summary>
    /// Builds the prefab for one item type on a root named "Env_" plus the type, with its parts
    /// placed in 1-unit tile space.
    /// </summary>
    static EnvironmentItem EnvironmentItemPrefab(Env type)
    {
        GameObject go = Obj("Env_" + type);
        Transform t = go.transform;
        EnvironmentItem item;
        switch (type)
        {
            case Env.TREASURE:
                item = Add<EnvironmentItemRotatable>(go);
                item.Object3D = Model("Chest", t, new Vector3(0.3f, 0.1f, 0));
                // The gaze box shares the chest's position, so staring at the chest sends
                // AddTreasureToInventory.
                Gaze("TreasureGaze", t, new Vector3(0.3f, 0.1f, 0), new Vector3(0.2f, 0.2f, 0.2f), "AddTreasureToInventory");
                break;
            case Env.BOSS:
                item = BossPrefab(go);
                break;
            case Env.ENTRANCE:
                item = Add<EnvironmentItemRotatable>(go);
                item.Object3D = Model("Gate", t, new Vector3(0.5f, 0.5f, 0));
                // The entrance gaze stands just inside the gate (x 0.45 against 0.5) at eye height
                // and sends StartGame.
                Gaze("EntranceGaze", t, new Vector3(0.45f, EyeLocal, 0), new Vector3(0.1f, 0.2f, 0.3f), "StartGame");
                break;
            case Env.EXIT:
                item = Add<EnvironmentItemRotatable>(go);
                item.Object3D = Model("Gate", t, new Vector3(0.5f, 0.5f, 0));
                // The Outside model sits at x 1, a full half tile beyond the gate at 0.5.
                item.SecondaryObject3D = Model("Outside", t, new Vector3(1f, EyeLocal, 0));
                break;
            case Env.WALL:
                item = Add<EnvironmentItem>(go);
                // Centred at y 0.5 with a 1 × 1 × 1 collider, the wall fills the whole tile cell.
                item.Object3D = Model("Wall", t, new Vector3(0, 0.5f, 0), Vector3.one);
                HeightAdjuster height = Add<HeightAdjuster>(go);
                // The height adjuster works on the wall model for both its height and its
                // material.
                Set(height, "m_objectToAdjustHeight", item.Object3D.gameObject);
                Set(height, "m_objectToAdjustMaterial", item.Object3D.gameObject);
                break;
            case Env.DOOR:
            case Env.DOOR_LOCKED:
                item = Add<EnvironmentItemEdged>(go);
                // Both door types share a panel on the +x edge with a collider only 0.02 thick
                // across the edge, on the DoorPanel layer.
                item.Object3D = Model("Panel", t, new Vector3(0.5f, 0.5f, 0), new Vector3(0.02f, 1, 1), "DoorPanel");
                item.Trigger = EdgeTrigger(t, EyeLocal);
                // Only the unlocked door gets the door trigger; the locked one gets a Lock model
                // parented to the panel, so the lock moves with it.
                if (type == Env.DOOR) Set(Add<EnvironmentItemDoorTrigger>(item.Trigger), "m_doorItem", item);
                else item.SecondaryObject3D = Model("Lock", item.Object3D.transform, Vector3.zero);
                break;
            case Env.ARCH:
                // An open arch: its trigger is above the head, so moves pass under it.
                item = Add<EnvironmentItemEdged>(go);
                item.Object3D = Model("Arch", t, new Vector3(0.5f, 0.9f, 0));
                // At 0.9 local the trigger is 0.9 × 7 = 6.3 world units up, well over the 0.9-unit
                // eye.
                item.Trigger = EdgeTrigger(t, 0.9f);
                break;
            case Env.TRAP_DOOR:
                item = Add<EnvironmentItemRotatable>(go);
                item.Object3D = Model("Hatch", t, Vector3.zero);
                // The pit hangs one tile below the hatch.
                item.SecondaryObject3D = Model("Pit", t, new Vector3(0, -1f, 0));
                // The trap door drops the floor but keeps the bottom floor, which VOID also
                // removes.
                item.removeFloor = item.excludeFromAINavMesh = true;
                break;
            case Env.SPIKES:
            case Env.SPIKES_TIMED:
                EnvironmentItemSpikes spikes = Add<EnvironmentItemSpikes>(go);
                item = spikes;
                Set(spikes, "m_Hole", Model("Hole", t, Vector3.zero).gameObject);
                // The spikes head has a 0.8 × 0.3 × 0.8 box on TransparentFX and is also the
                // item's Object3D.
                EnvironmentItem3D head = Model("Spikes", t, Vector3.zero, new Vector3(0.8f, 0.3f, 0.8f), "TransparentFX");
                Add<EnvironmentItemSpikesHead>(head.gameObject);
                Set(spikes, "m_Spikes", head.gameObject);
                // One component serves both spike types, and this flag tells them apart.
                Set(spikes, "m_Timed", type == Env.SPIKES_TIMED);
                item.Object3D = head;
                break;
            case Env.PENDULUM:
                // Blades swing through the middle of the tile at eye height; the trigger is at the
                // pivot, above the head.
                EnvironmentItemPendulum pendulum = Add<EnvironmentItemPendulum>(go);
                item = pendulum;
                foreach ((string side, float z) in new[] { ("Left", -0.3f), ("Middle", 0f), ("Right", 0.3f) })
                {
                    // Each pivot is at local y 2 (14 world, the ceiling), and the three sit at z
                    // -0.3, 0 and 0.3, filling m_PendulumHeadLeft, m_PendulumHeadMiddle and
                    // m_PendulumHeadRight.
                    GameObject pivot = Obj("Head" + side, t, 0, 2f, z);
                    // A blade hangs 1.85 below its pivot, at local 0.15, which is 1.05 world
                    // units.
                    EnvironmentItem3D blade = Model("Blade", pivot.transform, new Vector3(0, -1.85f, 0), new Vector3(0.1f, 0.1f, 0.1f), "TransparentFX");
                    Add<EnvironmentItemPendulumHead>(blade.gameObject);
                    Set(pendulum, "m_PendulumHead" + side, pivot);
                }
                item.Object3D = Model("Frame", t, new Vector3(0, 2f, 0));
                // The pivot trigger is made without a size set.
                BoxCollider pivotTrigger = Make<BoxCollider>("Trigger", t, 0, 1.9f, 0);
                pivotTrigger.isTrigger = true;
                item.Trigger = pivotTrigger.gameObject;
                break;
            case Env.WATER:
                EnvironmentItemWater water = Add<EnvironmentItemWater>(go);
                item = water;
                // The surface is raised 0.02.
                item.Object3D = Model("Surface", t, new Vector3(0, 0.02f, 0));
                foreach (string frame in new[] { "Bottom", "Top", "Left", "Right", "CornerBottomLeft", "CornerBottomRight", "CornerTopLeft", "CornerTopRight" })
                    Set(water, "m_Frame" + frame, Model("Frame" + frame, t, Vector3.zero).gameObject);
                break;
            case Env.PROJECTILE:
                EnvironmentItemProjectile turret = Add<EnvironmentItemProjectile>(go);
                item = turret;
                item.Object3D = Model("Block", t, new Vector3(0, 0.5f, 0), Vector3.one);
                // The turret is placed at x 0.6, just past the block's +x face at 0.5, at eye
                // height.
                Set(turret, "m_Turret", Obj("Turret", t, 0.6f, EyeLocal, 0));
                Set(turret, "m_Projectile_prefab", Fireball<EnvironmentItemProjectileSphere>());
                break;
            case Env.CHAINS:
                EnvironmentItemChains chains = Add<EnvironmentItemChains>(go);
                item = chains;
                // For i = 1 to 3, x = (i − 2) × 0.2 gives -0.2, 0 and 0.2, filling m_Chain01 to
                // m_Chain03.
                for (int i = 1; i <= 3; i++) Set(chains, "m_Chain0" + i, Model("Chain0" + i, t, new Vector3((i - 2) * 0.2f, 1.5f, 0), new Vector3(0.05f, 1, 0.05f)).gameObject);
                break;
            case Env.VOID:
                item = Add<EnvironmentItem>(go);
                item.Object3D = Model("Pit", t, new Vector3(0, -1f, 0));
                // Unlike the trap door, VOID also removes the bottom floor, the BottomFloor model
                // the FLOOR prefab sets as its secondary object.
                item.removeFloor = item.removeBottomFloor = item.excludeFromAINavMesh = true;
                break;
            case Env.KEY:
                item = Add<EnvironmentItem>(go);
                item.Object3D = Model("Key", t, new Vector3(0.3f, 0.1f, 0));
                item.SecondaryObject3D = Model("Tag", item.Object3D.transform, Vector3.zero);
                break;
            case Env.FLOOR:
                item = Add<EnvironmentItem>(go);
                // The floor's 0.04-thick collider is centred at -0.02, so its top is exactly at y
                // 0; it sits on the NavMesh layer.
                item.Object3D = Model("Floor", t, new Vector3(0, -0.02f, 0), new Vector3(1, 0.04f, 1), "NavMesh");
                Add<MaterialAssigner>(item.Object3D.gameObject);
                item.SecondaryObject3D = Model("BottomFloor", t, new Vector3(0, -0.5f, 0));
                break;
            default:
                item = Add<EnvironmentItem>(go);
                // Any type without its own case gets a plain item with a Ceiling model.
                item.Object3D = Model("Ceiling", t, Vector3.zero);
                break;
        }
        item.Type = type;
        // These seven types get an Animator on their root; the boss instead gets one on its model.
        if (type == Env.TREASURE || type == Env.ENTRANCE || type == Env.EXIT || type == Env.DOOR || type == Env.DOOR_LOCKED
            || type == Env.TRAP_DOOR || type == Env.KEY)
            Add<Animator>(go);
        return Engine.MakePrefab(item);
    }

    /// <summary>The boss: it walks the pathfinder's paths, bobs, sounds and animates.</summary>
    static EnvironmentItem BossPrefab(GameObject go)
    {
        Transform t = go.transform;
        // The boss's root carries the layer, the path follower, the controller, the sounds and the
        // animation.
        go.layer = LayerMask.NameToLayer("Boss");
        EnvironmentItemBoss boss = Add<EnvironmentItemBoss>(go);
        AIPath path = Add<AIPath>(go);
        path.speed = 3f;
        Set(boss, "m_AIPath", path);
        CharacterController body = Add<CharacterController>(go);
        body.radius = 0.1f;
        body.height = 0.3f;
        // A height of 0.3 centred at 0.15 spans 0 to 0.3, so the capsule stands on the root's
        // origin.
        body.center = new Vector3(0, 0.15f, 0);
        BossSoundController sound = Add<BossSoundController>(go);
        sound.Attack = Make<AudioSource>("AttackSound", t);
        sound.Stone = Make<AudioSource>("StoneSound", t);
        sound.Ambient = Make<AudioSource>("AmbientSound", t);
        BossAnimationController animation = Add<BossAnimationController>(go);
        animation.AttackShader = new Shader("BossAttack");
        animation.Shadow = Model("Shadow", t, Vector3.zero).gameObject;
        boss.Object3D = Model("BossModel", t, new Vector3(0, 0.1f, 0));
        Add<Animator>(boss.Object3D.gameObject);
        // Bob is pointed at the model rather than the root, so the bobbing moves only the visible
        // model, not the root that carries the path and the controller.
        Add<Bob>(go).target = boss.Object3D.transform;
        return boss;
    }

    /// <summary>Scene 4: "Remove Headset", counting down after a Cardboard play from the editor.</summary>
    static void RemoveHeadsetScene()
    {
        TransitionController transition = Make<TransitionController>("TransitionController");
        transition.title = Label("Title", transition.transform, "", 0, 150);
        transition.countdown = Label("Countdown", transition.transform, "", 0, -50);
        // The two colour pairs are inverted: index 0 is white text on black, and index 1 is black
        // text on white.
        transition.TextCol = new[] { new Color32(255, 255, 255, 255), new Color32(0, 0, 0, 255) };
        transition.BackgroundCol = new[] { new Color32(0, 0, 0, 255), new Color32(255, 255, 255, 255) };
        // One camera per eye, 2 apart at x -1 and 1, both 10 back.
        transition.cam = Make<Camera>("LeftCamera", null, -1, 0, -10);
        transition.cam2 = Make<Camera>("RightCamera", null, 1, 0, -10);
    }

    /// <summary>Scene 5: the win screen with the prize.</summary>
    static void WinScene()
    {
        WinScreenController win = Make<WinScreenController>("WinScreen");
        Transform t = win.transform;
        Label("Title", t, "You escaped!", 0, 300);
        Label("CoinsWon", t, "Coins won:", -100, 150);
        win.CoinLabel = Label("CoinLabel", t, "0", 100, 150);
        // The four buttons sit 300 apart at x -450, -150, 150 and 450, each calling the
        // WinScreenController method of its name.
        win.SaveButton = Button("Button_Save", t, -450, -150, "Save", Call(win, "SaveButtonSelected"));
        win.RetryButton = Button("Button_Retry", t, -150, -150, "Retry", Call(win, "RetryButtonSelected"));
        win.ExitButton = Button("Button_Exit", t, 150, -150, "Exit", Call(win, "ExitButtonSelected"));
        win.LikeButton = Button("Button_Like", t, 450, -150, "Like", Call(win, "LikeButtonSelected"));
    }
}
