/*
 * Drives the map editor from outside. Each test enters with Game.ToEditor, acts through Hold,
 * TapTile and the host's tap, key and wait commands, then checks the grid, the enabled buttons,
 * the info text, the coins and the slot text stored under mapData_slot_N. The coin checks trace
 * the prices: a wall costs 1, a new 20 grid 50 and extending to 30 costs 100, and deleting an item
 * gives its coins back.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Item = MapEnums.eItemType;

/// <summary>The map editor, opened from the menu's Create and played through the host's commands.</summary>
public class EditorTests
{
    static GameManager GM => Game.Find<GameManager>();

    /// <summary>A challenge map's items, on a map that is neither completed nor shared.</summary>
    static string Unshared(int challenge) => "0,0,0" + MainMenuContainer.ChallengeMaps[challenge].Substring(5);

    static MapItem ItemAt(int x, int y, Item type) => Game.Tile(x, y).GetItemOfType(type);

    static void Hold(string item) => Game.Run("tap SelectedItem", "wait 0.5", "tap " + item, "wait 0.3");

    static Color Colour(MapItem item) => item.SecondaryObject3D.GetComponent<Renderer>().material.color;

    [Fact]
    public void OpeningRedrawsTheSlotsMapWithoutChargingOrSoundOrTheDefaultMapWhenEmpty()
    {
        Game.ToEditor(coins: 40, slot: 2, map: Unshared(3));

        // A 10 by 10 grid, and reopening a saved map is free and silent: the 40 coins stay and the
        // audio history is empty.
        Assert.Equal(100, Game.Find<MapGrid>().MapTiles.Count);
        MapItem door = ItemAt(1, 2, Item.DOOR_LOCKED);
        Assert.Equal(90f, ((MapItemEdged)door).GetRotation());
        // The locked door at (1,2) links both ways to the key at (1,9) and shares its tint, while
        // the locked door at (1,6) has a different one.
        Assert.Same(ItemAt(1, 9, Item.KEY), door.DependentChildMapItem);
        Assert.Same(door, door.DependentChildMapItem.DependentParentMapItem);
        Assert.Equal(Colour(door), Colour(door.DependentChildMapItem));
        Assert.NotEqual(Colour(door), Colour(ItemAt(1, 6, Item.DOOR_LOCKED)));
        Assert.Equal(40, Game.Coins);
        Assert.Equal("40", Game.Named("CoinsLabel").GetComponent<UILabel>().text);
        Assert.Empty(GM.GetComponent<AudioSource>().History);
        Assert.Equal(2, Game.Editor.BossAbilities.observation);
        Assert.Equal(0, Game.Editor.BossLevel);

        // Slot 3 is empty, so the default 10 by 10 map opens: treasure at (0,0), exit at (9,0),
        // entrance at (0,9) turned to 180 and boss at (9,9).
        Game.Run("key Escape", "wait 1", "tap CreateButton", "wait 1", "tap Slot3", "wait 1");
        Assert.NotNull(ItemAt(0, 0, Item.TREASURE));
        Assert.Equal(180f, ((MapItemRotatable)ItemAt(0, 9, Item.ENTRANCE)).GetRotation());
        Assert.NotNull(ItemAt(9, 0, Item.EXIT));
        Assert.NotNull(ItemAt(9, 9, Item.BOSS));
        Game.NoErrors();
    }

    [Fact]
    public void PlacingChargesItsPriceWhereTheTileTakesItElseAsksForCoins()
    {
        Game.ToEditor(coins: 2);
        Hold("Wall");

        Game.TapTile(2, 2);
        // (0,0) holds the treasure and takes no wall, so this tap places nothing: 2 coins less one
        // wall leaves 1.
        Game.TapTile(0, 0);
        Assert.NotNull(ItemAt(2, 2, Item.WALL));
        Assert.Null(ItemAt(0, 0, Item.WALL));
        Assert.Equal(1, Game.Coins);
        Assert.Contains("EditorPlaceItem", GM.GetComponent<AudioSource>().History.Last());

        Hold("Arch");
        // The arch costs more than the 1 coin left, so it is not placed, and No keeps the coins at
        // 1.
        Game.TapTile(3, 3);
        Assert.Null(ItemAt(3, 3, Item.ARCH));
        Assert.True(Game.InfoShown);
        Assert.Contains("insufficient coins", Game.Info);
        Game.Run("tap Button_No", "wait 0.3");
        Assert.Equal(1, Game.Coins);
        Game.NoErrors();
    }

    [Fact]
    public void SelectingCyclesItemsAndMoveRotateDeleteWork()
    {
        Game.ToEditor(coins: 10);
        Hold("Door");
        Game.TapTile(2, 2);
        Hold("Arch");
        Game.TapTile(2, 2);
        Game.Run("tap Button_Clear", "wait 0.3");

        // Each tap on the same tile selects the next of its items in placing order, door then
        // arch, and a third tap selects nothing.
        Game.TapTile(2, 2);
        MapItem door = ItemAt(2, 2, Item.DOOR);
        Assert.Same(door, Game.Tile(2, 2).SelectedItem());
        Assert.True(Game.Enabled("Button_Delete") && Game.Enabled("Button_Rotate") && Game.Enabled("Button_Move"));
        Game.TapTile(2, 2);
        Assert.Same(ItemAt(2, 2, Item.ARCH), Game.Tile(2, 2).SelectedItem());
        Game.TapTile(2, 2);
        Assert.Null(Game.Tile(2, 2).SelectedItem());
        Assert.False(Game.Enabled("Button_Delete"));

        Game.TapTile(2, 2);
        Game.Run("tap Button_Rotate");
        Assert.Equal(180f, ((MapItemEdged)door).GetRotation());
        // Move highlights tile floors, (5,5) among them; the door lands there still at 180 and
        // leaves (2,2).
        Game.Run("tap Button_Move", "wait 0.1");
        Renderer floor = Game.Tile(5, 5).transform.FindChild("Floor").GetComponent<Renderer>();
        Assert.Contains("highlight", floor.sharedMaterial.name);
        Game.TapTile(5, 5);
        MapItem moved = ItemAt(5, 5, Item.DOOR);
        Assert.Equal(180f, ((MapItemEdged)moved).GetRotation());
        Assert.Null(ItemAt(2, 2, Item.DOOR));
        Assert.Equal(6, Game.Coins);

        Game.TapTile(5, 5);
        Game.Run("tap Button_Delete", "wait 0.1");
        Assert.Null(ItemAt(5, 5, Item.DOOR));
        // From 6, deleting the door gives 2 back.
        Assert.Equal(8, Game.Coins);

        // The treasure at (0,0) can be moved but not deleted: its Delete button is off, and
        // calling DeleteSelected directly still leaves it in place.
        Game.TapTile(0, 0);
        Assert.False(Game.Enabled("Button_Delete"));
        Assert.True(Game.Enabled("Button_Move"));
        Game.Editor.DeleteSelected();
        Game.Run("wait 0.1");
        Assert.NotNull(ItemAt(0, 0, Item.TREASURE));
        Game.NoErrors();
    }

    [Fact]
    public void ALockedDoorWaitsForItsKeyAndThePairIsDeletedTogetherOnlyOnYes()
    {
        Game.ToEditor(coins: 20);
        Hold("Locked door");
        Game.TapTile(3, 3);
        // A locked door puts the editor into placing its key, with KEY as the held item; the next
        // tile tapped gets the key, and the held item clears to NONE.
        Assert.True(Game.Editor.isPlacingDependency);
        Assert.Equal(Item.KEY, UIEditorManager.Instance.selectedItemType);

        Game.TapTile(6, 6);
        MapItem door = ItemAt(3, 3, Item.DOOR_LOCKED), key = ItemAt(6, 6, Item.KEY);
        Assert.False(Game.Editor.isPlacingDependency);
        Assert.Equal(Item.NONE, UIEditorManager.Instance.selectedItemType);
        Assert.Same(key, door.DependentChildMapItem);
        Assert.Equal(Colour(door), Colour(key));
        // Door and key together cost 5 of the 20 coins.
        Assert.Equal(15, Game.Coins);

        Game.TapTile(6, 6);
        Game.Run("tap Button_Delete", "wait 0.1");
        // Deleting the key asks about the pair; No keeps both, and Yes removes both and gives the
        // 5 coins back.
        Assert.Contains("pair", Game.Info);
        Game.Run("tap Button_No", "wait 0.3");
        Assert.NotNull(ItemAt(3, 3, Item.DOOR_LOCKED));
        Assert.NotNull(ItemAt(6, 6, Item.KEY));

        Game.TapTile(6, 6);
        Game.Run("tap Button_Delete", "wait 0.1", "tap Button_Yes", "wait 0.3");
        Assert.Null(ItemAt(3, 3, Item.DOOR_LOCKED));
        Assert.Null(ItemAt(6, 6, Item.KEY));
        Assert.Equal(20, Game.Coins);
        Game.NoErrors();

        // A saved door whose key's tile holds no key opens unlinked, and placing charges again.
        Game.ToEditor(coins: 20, map: Play.Corridor("16,3,3,0,17,6,6"));
        Assert.Null(ItemAt(3, 3, Item.DOOR_LOCKED).DependentChildMapItem);
        Hold("Wall");
        Game.TapTile(5, 5);
        Assert.Equal(19, Game.Coins);
        Game.NoErrors();
    }

    [Fact]
    public void NewMapsCostTheirGridPriceAndExtendingKeepsItemsMovingEdgeOnes()
    {
        Game.ToEditor(coins: 60);
        Game.Run("tap Button_Menu", "wait 0.1", "tap Button_NewMap", "tap Button_New10", "wait 0.3");
        // A new 10 grid is free, while a new 20 grid takes 50 of the 60 coins and puts exit and
        // entrance on the corners (19,0) and (0,19).
        Assert.Equal(60, Game.Coins);
        Game.Run("tap Button_Menu", "wait 0.1", "tap Button_NewMap", "tap Button_New20", "wait 0.3");
        Assert.Equal(MapEnums.eGridSize.TWENTY, Game.Editor.GetGridSize());
        Assert.Equal(10, Game.Coins);
        Assert.NotNull(ItemAt(19, 0, Item.EXIT));
        Assert.NotNull(ItemAt(0, 19, Item.ENTRANCE));

        Game.Run("tap Button_Menu", "wait 0.1", "tap Button_NewMap", "tap Button_New30", "wait 0.5");
        // With 10 coins a 30 grid is refused, the grid stays blocked while the info shows, and No
        // keeps the 20 grid.
        Assert.Contains("insufficient coins", Game.Info);
        Assert.True(Game.Editor.InteractionDisabled);
        Game.Run("tap Button_No", "wait 0.3");
        Assert.Equal(MapEnums.eGridSize.TWENTY, Game.Editor.GetGridSize());

        Hold("Wall");
        Game.TapTile(5, 5);
        Game.Run("tap Button_Clear", "wait 0.3", "tap Button_Settings", "wait 0.1");
        Assert.False(Game.Enabled("Button_Extend30"));
        Game.Run("tap Button_CloseSettings", "wait 0.3");

        // Setting the Coins key directly is picked up when Settings reopens: 109 enables Extend30,
        // and extending leaves 9, so it costs 100; exit and entrance move out to (29,0) and
        // (0,29), and the wall at (5,5) stays.
        PlayerPrefs.SetInt("Coins", 109);
        Game.Run("tap Button_Settings", "wait 0.1", "tap Button_Extend30", "wait 0.3");
        Assert.Equal(MapEnums.eGridSize.THIRTY, Game.Editor.GetGridSize());
        Assert.Equal(900, Game.Find<MapGrid>().MapTiles.Count);
        Assert.NotNull(ItemAt(29, 0, Item.EXIT));
        Assert.NotNull(ItemAt(0, 29, Item.ENTRANCE));
        Assert.NotNull(ItemAt(5, 5, Item.WALL));
        Assert.Equal(9, Game.Coins);
        Game.NoErrors();
    }

    [Fact]
    public void SlotsSaveAndLoadAndTheMapTextRoundTrips()
    {
        string map = Unshared(1);
        Game.ToEditor(slot: 1);
        PlayerPrefs.SetString("mapData_slot_2", map);

        Game.Run("tap Button_Menu", "wait 0.1", "tap Button_Load", "wait 0.5");
        // Slots 1 and 2 hold maps and slot 3 is empty, so only 1 and 2 can be picked, and the load
        // panel blocks the grid while open.
        Assert.True(Game.Enabled("1"));
        Assert.True(Game.Enabled("2"));
        Assert.False(Game.Enabled("3"));
        Assert.True(Game.Editor.InteractionDisabled);
        Game.Run("tap 2", "wait 0.3");
        Assert.Equal(2, GM.MapDataSlotIndex);
        Assert.NotNull(ItemAt(9, 7, Item.KEY));

        Game.Run("tap Button_Menu", "wait 0.1", "tap Button_Save", "wait 0.3");
        Assert.Equal(map, PlayerPrefs.GetString("mapData_slot_2"));
        Game.NoErrors();
    }

    [Fact]
    public void BossBarsFollowTheBossLevelAndCostCoinsWhenAccepted()
    {
        Game.ToEditor(coins: 25);
        Game.Run("tap Button_Boss", "wait 0.1");
        // The first stamina bar is on, the second can be bought and the third is locked.
        Assert.Equal(AbilityBar.eAbilityBarState.ON, Game.Named("Stamina1").GetComponent<AbilityBar>().GetState());
        Assert.Equal(AbilityBar.eAbilityBarState.OFF, Game.Named("Stamina2").GetComponent<AbilityBar>().GetState());
        Assert.Equal(AbilityBar.eAbilityBarState.DISABLED, Game.Named("Stamina3").GetComponent<AbilityBar>().GetState());

        Game.Run("tap Stamina2");
        // The second stamina level costs 10: 25 coins show "15 left".
        Assert.Equal("15 left", Game.Named("CoinsLeft").GetComponent<UILabel>().text);
        Game.Run("tap Stamina3");
        Assert.Contains("upgrade to Level 2", Game.Info);
        Game.Run("tap Button_No", "tap Button_Accept", "wait 0.3");
        Assert.Equal(2, Game.Editor.BossAbilities.stamina);
        Assert.Equal(15, Game.Coins);

        Game.Run("tap Button_Boss", "wait 0.1", "tap Observation2", "tap Noise2");
        Assert.Contains("insufficient coins", Game.Info);
        // Dropping stamina back to 1 and taking observation 2 cancel out, so the coins stay at 15;
        // noise 2 was the step that ran out of coins.
        Game.Run("tap Button_No", "wait 0.3", "tap Stamina1", "tap Button_Accept", "wait 0.3");
        Assert.Equal(1, Game.Editor.BossAbilities.stamina);
        Assert.Equal(2, Game.Editor.BossAbilities.observation);
        Assert.Equal(1, Game.Editor.BossAbilities.noise);
        Assert.Equal(15, Game.Coins);

        Game.Run("tap Button_Menu", "wait 0.1", "tap Button_Save", "wait 0.3");
        // The boss section saved after the flags reads stamina, observation, noise: 1,2,1.
        Assert.StartsWith("0,0,0|1,2,1|", PlayerPrefs.GetString("mapData_slot_1"));
        // With this level key set to 1, the fourth stamina bar becomes buyable (OFF, not
        // DISABLED).
        PlayerPrefs.SetInt("com.mitatra.blink.level1", 1);
        Game.Run("tap Button_Boss", "wait 0.1");
        Assert.Equal(AbilityBar.eAbilityBarState.OFF, Game.Named("Stamina4").GetComponent<AbilityBar>().GetState());
        Game.NoErrors();
    }

    [Fact]
    public void AMapIsSharedOnlyOnceCompletedAndThenStaysReadOnly()
    {
        Game.ToEditor();
        Game.Run("tap Button_Share", "wait 0.1");
        Assert.Contains("first play and complete it", Game.Info);
        Game.Run("tap Button_Yes", "wait 0.1");
        Assert.True(Game.Named("PlayModeSelection").activeSelf);

        Game.Run("tap Button_PlayNormal", "wait 1");
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(GM.inEditorMode);
        Assert.False(GM.CardboardMode);
        Assert.StartsWith("0,0,0|", PlayerPrefs.GetString("mapData_slot_1"));

        // After W and 3 seconds the play-through is over: the game is back in scene 1, and slot
        // 1's second flag is now 1.
        Game.Run("key W", "wait 3");
        Assert.Equal(1, Application.loadedLevel);
        Assert.StartsWith("0,1,0|", PlayerPrefs.GetString("mapData_slot_1"));

        Game.Run("tap Button_Share", "wait 0.1", "tap Button_Yes", "wait 1");
        // Sharing sets the third flag and makes the map read-only: the camera and item picking are
        // off, while playing and sharing stay on.
        Assert.StartsWith("0,1,1|", PlayerPrefs.GetString("mapData_slot_1"));
        Assert.False(Game.Enabled("Button_Camera"));
        Assert.False(Game.Enabled("SelectedItem"));
        Assert.True(Game.Enabled("Button_Play"));
        Assert.True(Game.Enabled("Button_Share"));

        Game.Run("tap Button_Menu", "wait 0.1", "tap Button_Load", "wait 0.1", "tap 1", "wait 0.3");
        // A shared map keeps the boss panel off when reloaded, and loading an unshared one into
        // slot 2 turns boss and item picking back on.
        Assert.False(Game.Enabled("Button_Boss"));

        PlayerPrefs.SetString("mapData_slot_2", Unshared(0));
        Game.Run("tap Button_Menu", "wait 0.1", "tap Button_Load", "wait 0.1", "tap 2", "wait 0.3");
        Assert.True(Game.Enabled("Button_Boss"));
        Assert.True(Game.Enabled("SelectedItem"));
        Assert.False(Game.Enabled("Button_Delete"));
        Game.NoErrors();
    }

    [Fact]
    public void MenusCameraShopAndExit()
    {
        Game.ToEditor(coins: 50);
        Game.Run("tap Button_Menu", "wait 0.1");
        Assert.True(Game.Named("EditorMenu").activeSelf);
        Assert.True(Game.Editor.InteractionDisabled);
        Game.Run("tap Button_CloseMenu", "wait 0.3");
        Assert.False(Game.Named("EditorMenu").activeSelf);
        Assert.False(Game.Editor.InteractionDisabled);

        Game.Run("tap Button_Settings", "wait 0.1");
        Assert.True(Game.Enabled("Button_Extend20"));
        Assert.False(Game.Enabled("Button_Extend30"));
        Game.Run("tap Button_CloseSettings", "wait 0.3");

        Game.Run("tap Button_Camera");
        Assert.Equal(Game.Named("TopView").transform.position, Camera.main.transform.position);
        Game.Run("tap Button_Camera");
        Assert.Equal(Game.Named("SideView").transform.position, Camera.main.transform.position);

        Game.Run("tap Button_BuyCoins", "wait 0.1");
        Assert.True(Game.Named("ShopPopup").activeSelf);
        Game.Run("tap Button_CloseShop", "wait 0.3");
        Assert.False(Game.Named("ShopPopup").activeSelf);

        Hold("Wall");
        Game.TapTile(4, 4);
        // Exit returns to the menu in scene 3 and saves on the way: the wall at (4,4) appears in
        // slot 1's text.
        Game.Run("tap Button_Menu", "wait 0.1", "tap Button_Exit", "wait 1");
        Assert.Equal(3, Application.loadedLevel);
        Assert.False(GM.inEditorMode);
        Assert.Contains("5,4,4,0,0,0,0#", PlayerPrefs.GetString("mapData_slot_1"));
        Game.NoErrors();
    }

    [Fact]
    public void TilesTakeEdgeItemsOnlyOnEdgesAndAtMostFourEdgedItems()
    {
        Game.ToEditor(coins: 100);
        MapTile middle = Game.Tile(5, 5), edge = Game.Tile(0, 5);

        // Entrances go only on edge tiles; (0,0), which holds the treasure, refuses a wall but
        // takes a door.
        Assert.False(middle.CanAddItem(Item.ENTRANCE));
        Assert.True(edge.CanAddItem(Item.ENTRANCE));
        Assert.False(Game.Tile(0, 0).CanAddItem(Item.WALL));
        Assert.True(Game.Tile(0, 0).CanAddItem(Item.DOOR));

        MapItemEdged first = (MapItemEdged)middle.AddItem(Item.DOOR, false);
        middle.AddItem(Item.ARCH, false);
        // The arch added second faces 90; one rotate brings the first door to 180, and the two
        // doors added after it face 0 and 270, in that order.
        Assert.Equal(90f, ((MapItemEdged)middle.MapItems[1]).GetRotation());
        middle.SelectItem(first);
        middle.RotateSelectedItem();
        Assert.Equal(180f, first.GetRotation());
        middle.AddItem(Item.DOOR, false);
        middle.AddItem(Item.DOOR, false);
        Assert.Equal(new[] { 180f, 90f, 0f, 270f }, middle.MapItems.Select(i => ((MapItemEdged)i).GetRotation()).ToArray());
        // With four edged items the tile refuses an arch or a wall but still takes water.
        Assert.False(middle.CanAddItem(Item.ARCH));
        Assert.False(middle.CanAddItem(Item.WALL));
        Assert.True(middle.CanAddItem(Item.WATER));

        // With all four sides taken, rotating leaves the door at 180.
        middle.RotateSelectedItem();
        Assert.Equal(180f, first.GetRotation());
        Game.NoErrors();
    }
}
