/*
 * Plays maps in the play scene and steers the player with typed commands. Doubletap, or trigger in
 * VR, blinks the player to the faced tile. Drag turns the player, 960 pixels for a quarter turn,
 * and head sets the look direction in VR. Play builds map texts and finds the player, tiles and
 * items, and most maps go through slot 1 and the menu's Created maps. PlayTests checks the built
 * level and its pathfinding grid, doors, keys, treasure, traps, the boss's hearing and hunting,
 * pausing, winning and coin payment, and which scene follows an exit.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;
using Env = EnvironmentEnums.eItemType;

/// <summary>Maps played from the menu's Created maps, through the host's commands.</summary>
public static class Play
{
    /// <summary>Map text: a 10x10 map, the boss's stamina, observation and noise, then the items.</summary>
    public static string Map(string boss, params string[] items) => "0,0,0|" + boss + "|" + string.Join("", items.Select(i => i + "#"));

    /// <summary>The entrance on the left edge at row 5, the boss walled into the top right corner.</summary>
    public static string Corridor(params string[] items) =>
        Map("4,0,4", new[] { "3,0,5,180,0,0,0", "2,9,0,0,0,0,0", "5,8,0,0,0,0,0", "5,9,1,0,0,0,0" }.Concat(items).ToArray());

    /// <summary>The map saved in slot 1 and played from the menu's Created maps.</summary>
    public static void Start(string map, bool cardboard = false)
    {
        // Fresh gives an empty data folder, so after Boot slot 1 holds only this map. The menu
        // route then picks Created1, and the last tap chooses VR or normal play, with 1.5 seconds
        // left for the play scene to build.
        Game.Fresh();
        Game.Boot();
        PlayerPrefs.SetString("mapData_slot_1", map);
        Game.Run("tap NormalButton", "wait 1", "tap PlayButton", "wait 1", "tap CreatedMaps", "wait 1", "tap Created1", "wait 1",
                 cardboard ? "tap VRButton" : "tap NormalButton", "wait 1.5");
    }

    /// <summary>Started and walked through the entrance onto its tile.</summary>
    public static void Enter(string map)
    {
        Start(map);
        // The first blink takes the player from outside the grid onto the entrance tile, (0, 5) in
        // Corridor maps. Three seconds cover the move and the entrance's opening.
        Game.Run("doubletap", "wait 3");
    }

    public static PlayerController Player => Game.Find<PlayerController>();

    /// <summary>
    /// The player's current tile as grid indices x and y, which the tests compare with expected
    /// positions.
    /// </summary>
    public static Vector2 Tile => Player.GetCurrentTile().TileRef;

    public static EnvironmentTile At(int x, int y) => EnvironmentGenerator.Instance.GetTileAt(x, y);

    /// <summary>
    /// Returns the item of that type on tile (x, y) of the play grid. The tests use it to reach the
    /// doors, keys, traps and exits built from the map text.
    /// </summary>
    public static EnvironmentItem Item(int x, int y, Env type) => At(x, y).GetItemOfType(type);

    public static bool Holds(Env type) => Player.GetComponent<PlayerInventory>().ContainsItem(type);

    /// <summary>
    /// Waits 3.5 seconds by default so that one blink ends before the next check. Tests pass longer
    /// waits where a pickup, trap or boss must also act.
    /// </summary>
    public static void Step(float seconds = 3.5f) => Game.Run("doubletap", "wait " + seconds);
}

public class PlayTests
{
    static GameManager GM => Game.Find<GameManager>();

    /// <summary>
    /// Each Animator's History records in order names such as Open, Close, Locked and Attack. The
    /// tests check that list to see what a door, exit or boss did.
    /// </summary>
    static Animator Anim(EnvironmentItem item) => item.GetComponent<Animator>();

    [Fact]
    public void TheMapTextBuildsTheLevelAndItsPathfinder()
    {
        // ChallengeMaps[1] is a 10x10 map, so the grid holds 100 tiles set 7 units apart. The
        // pathfinder's grid graph matches it, with width 10 and node size 7.
        Play.Start(MainMenuContainer.ChallengeMaps[1]);
        EnvironmentGrid grid = Game.Find<EnvironmentGrid>();

        Assert.Equal(100, grid.GameTiles.Count);
        Assert.Equal(7f, Play.At(1, 0).transform.position.x - Play.At(0, 0).transform.position.x, 3);
        EnvironmentItem door = Play.Item(1, 2, Env.DOOR_LOCKED);
        Assert.Equal(90f, ((EnvironmentItemRotatable)door).GetRotation());
        // The locked door is linked to the key its dependency fields name, and the door and the
        // key get the same colour on their secondary objects.
        Assert.Same(Play.Item(9, 7, Env.KEY), door.DependentChildEnvironmentItem);
        Assert.Equal(door.SecondaryObject3D.GetComponent<Renderer>().material.color, door.DependentChildEnvironmentItem.SecondaryObject3D.GetComponent<Renderer>().material.color);
        Assert.Equal(270f, ((EnvironmentItemRotatable)Play.Item(2, 0, Env.EXIT)).GetRotation());
        // Border tiles outside the grid mostly hold walls, but (2, -1), beyond the exit at (2, 0),
        // and (-1, 4) are left empty; (-1, 3) has a wall.
        Assert.Empty(grid.GetBorderTileAt(-1, 4).EnvironmentItems);
        Assert.Empty(grid.GetBorderTileAt(2, -1).EnvironmentItems);
        Assert.NotNull(grid.GetBorderTileAt(-1, 3).GetItemOfType(Env.WALL));
        Assert.Equal(100, Game.Named("Ceiling").transform.childCount);

        Pathfinding.GridGraph graph = (Pathfinding.GridGraph)AstarPath.active.graphs[0];
        Assert.Equal(10, graph.width);
        Assert.Equal(7f, graph.nodeSize);
        // Unwalkable tiles are blocked nodes in the graph, and some walkable nodes carry tag 2,
        // such as those at (0, 5) and (1, 7).
        Assert.False(graph.Walkable(0, 9));
        Assert.True(graph.Walkable(1, 9));
        Assert.Equal(2, graph.Tag(0, 5));
        Assert.Equal(2, graph.Tag(1, 7));
        Game.NoErrors();

        // A door whose key's tile holds no key stays unlinked and the level still builds.
        Play.Start(Play.Corridor("16,3,4,90,17,6,6"));
        // The locked door at (3, 4), turned 90 degrees, names a key at (6, 6), but that tile holds
        // nothing. Its link stays null and the level still builds, graph included.
        Assert.Null(Play.Item(3, 4, Env.DOOR_LOCKED).DependentChildEnvironmentItem);
        Assert.Equal(7f, ((Pathfinding.GridGraph)AstarPath.active.graphs[0]).nodeSize);
        Game.NoErrors();
    }

    [Fact]
    public void BlinkingMovesThroughDoorsPicksUpKeyAndTreasure()
    {
        // The items after the entrance run along row 5: a door at (1, 5), the treasure at (2, 5),
        // a key at (3, 5), then a locked door at (4, 5) whose dependency fields point at that key.
        Play.Start(Play.Corridor("6,1,5,0,0,0,0", "1,2,5,0,0,0,0", "17,3,5,0,0,0,0", "16,4,5,180,17,3,5", "4,9,5,0,0,0,0"));
        // The player starts at yaw 90, facing +x. A 960-pixel drag is a quarter turn, to the left
        // when negative, so -960 turns the player to yaw 0.
        Assert.Equal(90f, Play.Player.transform.eulerAngles.y, 1);
        Game.Run("drag -960 0");
        Assert.Equal(0f, Play.Player.transform.eulerAngles.y, 1);
        // A blink while the player faces away from the entrance doesn't start the game.
        Play.Step();
        Assert.False(GM.hasGameStarted);
        Game.Run("drag 960 0");

        // Turned back towards the entrance, the blink opens it, starts the game and puts the
        // player on (0, 5).
        Play.Step(3);
        Assert.True(GM.hasGameStarted);
        Assert.Contains("Open", Anim(Play.Item(0, 5, Env.ENTRANCE)).History);
        Assert.Equal(new Vector2(0, 5), Play.Tile);

        Play.Step();
        Play.Step();
        Assert.Equal(new Vector2(2, 5), Play.Tile);
        // Passing the door at (1, 5) plays Open, then Close. The treasure on (2, 5) is taken only
        // about two seconds after the player arrives, not at once.
        Assert.Equal(new[] { "Open", "Close" }, Anim(Play.Item(1, 5, Env.DOOR)).History);
        Assert.False(Play.Holds(Env.TREASURE));
        Game.Wait(2);
        Assert.True(Play.Holds(Env.TREASURE));

        // The key at (3, 5) is taken during the longer step. With it held, the locked door at (4,
        // 5) opens and lets the player onto its tile.
        Play.Step(6);
        Assert.True(Play.Holds(Env.KEY));
        Play.Step(4);
        Assert.Equal(new Vector2(4, 5), Play.Tile);
        Assert.Contains("Open", Anim(Play.Item(4, 5, Env.DOOR_LOCKED)).History);
        Game.NoErrors();
    }

    [Fact]
    public void WallsTurretsAndFallenSpikesBlock()
    {
        // Around the entrance (0, 5) there is a wall at (0, 4), a turret turned 90 degrees at (1,
        // 5) and timed spikes at (0, 6).
        Play.Enter(Play.Corridor("5,0,4,0,0,0,0", "13,1,5,90,0,0,0", "9,0,6,0,0,0,0"));

        foreach (string turn in new[] { "drag -960 0", "drag 960 0", "drag 960 0" })
        {
            // The turns face (0, 4), then (1, 5), then (0, 6). The spikes are raised before each
            // blink, but they matter only on the last. Every blink leaves the player on (0, 5).
            Play.Item(0, 6, Env.SPIKES_TIMED).Activate(true);
            Game.Run(turn);
            Play.Step();
            Assert.Equal(new Vector2(0, 5), Play.Tile);
        }
        // With the spikes lowered, the same facing now lets the player onto (0, 6).
        Play.Item(0, 6, Env.SPIKES_TIMED).Activate(false);
        Play.Step();
        Assert.Equal(new Vector2(0, 6), Play.Tile);
        Game.NoErrors();
    }

    [Fact]
    public void ALockedDoorNeedsItsKeyAndTheExitTheTreasure()
    {
        // The locked door at (1, 5) depends on the key at (5, 5), which lies behind it, so it
        // can't be opened; (0, 4) blocks as well. The exit, turned 180 degrees, is at (0, 6).
        Play.Enter(Play.Corridor("15,0,4,0,0,0,0", "16,1,5,180,17,5,5", "17,5,5,0,0,0,0", "4,0,6,180,0,0,0"));

        // Blinking into the locked door leaves the player where they stand and plays the door's
        // Locked animation.
        Play.Step();
        Assert.Equal(new Vector2(0, 5), Play.Tile);
        Assert.Contains("Locked", Anim(Play.Item(1, 5, Env.DOOR_LOCKED)).History);
        Game.Run("drag -960 0");
        Play.Step();
        Assert.Equal(new Vector2(0, 5), Play.Tile);
        // 1920 pixels is a half turn, from facing (0, 4) to facing (0, 6).
        Game.Run("drag 1920 0");
        Play.Step();
        Assert.Equal(new Vector2(0, 6), Play.Tile);

        // Without the treasure, blinking out through the exit doesn't win: hasJustWon stays false
        // and scene 2 stays loaded.
        Game.Run("drag 960 0");
        Play.Step();
        Assert.False(GM.hasJustWon);
        Assert.Equal(2, Application.loadedLevel);
        Game.NoErrors();
    }

    /// <summary>
    /// A death shows the dead paper and label, offers Restart and Exit but no Resume, and pauses
    /// the game.
    /// </summary>
    static void AssertDead()
    {
        Assert.True(Play.Player.IsDead);
        Assert.True(Game.Named("PaperDead").activeInHierarchy);
        Assert.True(Game.Named("DeadLabel").GetComponent<UILabel>().enabled);
        Assert.False(Game.Named("Button_Resume").activeInHierarchy);
        Assert.NotNull(UIInput.Find("Button_Restart"));
        Assert.NotNull(UIInput.Find("Button_Exit"));
        Assert.True(GM.isPaused);
    }

    [Theory]
    [InlineData("7,1,5,0,0,0,0")]
    [InlineData("8,1,5,0,0,0,0")]
    public void TrapDoorsAndSpikesKillWhoStepsOnThem(string trap)
    {
        // Each item text puts one of the two traps on (1, 5), the tile in front of the entrance.
        // Six seconds are enough to blink onto it and die.
        Play.Enter(Play.Corridor(trap));

        Play.Step(6);

        AssertDead();
        // The only errors allowed here are those raised from BlinkEffect.RemoveObjects during the
        // death.
        Game.NoErrorsButRepeatedDeaths();
    }

    [Fact]
    public void APendulumsBladeKillsWhoStandsUnderIt()
    {
        // A pendulum stands at (1, 5). The twelve seconds cover the blink onto its tile and the
        // blade's pass.
        Play.Enter(Play.Corridor("10,1,5,0,0,0,0"));

        Play.Step(12);

        AssertDead();
        Game.NoErrorsButRepeatedDeaths();
    }

    [Fact]
    public void AFireballKillsWhoItHits()
    {
        // A turret at (3, 5), turned 180 degrees, lies on the player's row. The fatal hit plays a
        // clip on the GameManager whose name starts with FireballHit.
        Play.Enter(Play.Corridor("13,3,5,180,0,0,0"));

        Play.Step(10);

        AssertDead();
        Assert.Contains(GM.GetComponent<AudioSource>().History, clip => clip.StartsWith("FireballHit"));
        Game.NoErrors();
    }

    [Fact]
    public void WaterAndChainsAreHeardAndTheBossHuntsAndKills()
    {
        // This map is not a corridor. The boss text sets stamina 8, observation 8 and noise 4, and
        // the boss stands in the open at (7, 5), with items on (1, 5) and (2, 5) that make sounds
        // when the player steps on them.
        Play.Enter(Play.Map("8,8,4", "3,0,5,180,0,0,0", "12,1,5,0,0,0,0", "14,2,5,0,0,0,0", "2,7,5,0,0,0,0"));
        AIManager ai = AIManager.Instance;
        Animator boss = Game.Find<BossAnimationController>().GetComponentInChildren<Animator>();

        // The count is taken first, so only lines logged by these steps are compared. Each noisy
        // step adds one "Sound volume::1 " line.
        int heard = Game.Count("Sound volume::1 ");
        Play.Step(1.5f);
        Assert.Equal(heard + 1, Game.Count("Sound volume::1 "));
        Assert.True(ai.CanHear);
        Game.Wait(2);
        // On (1, 5) the player's height settles at 0.4 within two seconds.
        Assert.Equal(0.4f, Play.Player.transform.position.y, 2);
        Play.Step(1.5f);
        Assert.Equal(heard + 2, Game.Count("Sound volume::1 "));
        Assert.Contains("Move", boss.History);

        // Waits up to 20 seconds, one second at a time, until the boss reaches and kills the
        // player. By then the boss's environment item is gone from the scene.
        for (int i = 0; i < 20 && !Play.Player.IsDead; i++) Game.Wait(1);
        Assert.Contains("Attack", boss.History);
        Assert.Null(Game.Find<EnvironmentItemBoss>());
        AssertDead();
        Game.NoErrors();
    }

    [Fact]
    public void TheBossPondersListensAndHearsLessFarAway()
    {
        Play.Start(Play.Corridor());
        AIManager ai = AIManager.Instance;
        // In the corridor the boss starts in PONDER, is in LISTEN after 4.5 seconds and is back in
        // PONDER three seconds later.
        Assert.Equal(AIManager.AI_STATE.PONDER, ai.State);
        Game.Wait(4.5f);
        Assert.Equal(AIManager.AI_STATE.LISTEN, ai.State);
        Game.Wait(3);
        Assert.Equal(AIManager.AI_STATE.PONDER, ai.State);

        // Hearing falls off with distance from the boss at (9, 0). From (9, 3) a volume-1 sound
        // isn't heard; from (9, 2), two tiles away, it is heard at a third of its volume, and it
        // puts the boss into LISTEN with a 10-second timer.
        Play.Player.SetPlayerTile(Play.At(9, 3));
        ai.SetSound(1f);
        Assert.False(ai.CanHear);
        Play.Player.SetPlayerTile(Play.At(9, 2));
        ai.SetSound(1f);
        Assert.True(ai.CanHear);
        Assert.Equal(1f / 3f, ai.LastVolume, 3);
        Assert.Equal(AIManager.AI_STATE.LISTEN, ai.State);
        Assert.Equal(10f, ai.m_StateTimer, 1);
        Game.NoErrors();
    }

    [Fact]
    public void NormalPlayPausesWithRestartExitAndResume()
    {
        Play.Enter(Play.Corridor());

        Game.Run("tap Button_Pause");
        Assert.True(GM.isPaused);
        // Pausing sets timeScale to 0, so play stops, and shows the pause paper. Resume sets it
        // back to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Game.Named("PaperPause").activeInHierarchy);
        Game.Run("tap Button_Resume");
        Assert.False(GM.isPaused);
        Assert.Equal(1f, Time.timeScale);

        // Restart reloads scene 2, counted from its log lines, and Exit returns to the menu in
        // scene 3.
        int loads = Game.Count("== scene 2");
        Game.Run("tap Button_Pause", "tap Button_Restart", "wait 1");
        Assert.Equal(loads + 1, Game.Count("== scene 2"));
        Game.Run("tap Button_Pause", "tap Button_Exit", "wait 1");
        Assert.Equal(3, Application.loadedLevel);

        Play.Enter(Play.Corridor());
        // Escape while paused also leaves for the menu.
        Game.Run("tap Button_Pause", "key Escape", "wait 1");
        Assert.Equal(3, Application.loadedLevel);
        Game.NoErrors();
    }

    [Fact]
    public void CardboardPlayOpensItsMenuByLookingDownAndChoosesByStaring()
    {
        Play.Start(Play.Corridor(), cardboard: true);
        UIMainGameManager ui = UIMainGameManager.Instance;
        // In VR the trigger command does the blink, here from the entrance's outside onto (0, 5).
        Game.Run("trigger", "wait 3");
        Assert.Equal(new Vector2(0, 5), Play.Tile);

        // Looking down by 45 degrees opens the VR menu with exactly three gaze targets and pauses
        // the game.
        Game.Run("head 0 45", "wait 2");
        Assert.True(ui.isMenuVROpen);
        Assert.Equal(new[] { "  gaze   VRRestart", "  gaze   VRExit", "  gaze   VRClose" },
                     UIInput.Show().Where(l => l.StartsWith("  gaze")));
        Assert.True(GM.isPaused);
        // Key O closes the VR menu and hides the VR HUD, and key P opens the menu again.
        Game.Run("key O", "wait 3");
        Assert.False(ui.isMenuVROpen);
        Assert.False(Game.Named("VRHUD").activeSelf);
        Game.Run("head 0 0");

        Game.Run("key P", "wait 2");
        Assert.True(ui.isMenuVROpen);
        // Holding the gaze 22 degrees off level for 2.5 seconds selects Restart, which reloads
        // scene 2 a second time and closes the menu.
        Game.Run("head 0 -22", "wait 2.5");
        Assert.Equal(2, Game.Count("== scene 2"));
        Assert.False(UIMainGameManager.Instance.isMenuVROpen);

        Game.Run("head 0 0", "trigger", "wait 3", "key P", "wait 4");
        Assert.Equal(3, Application.loadedLevel);
        Game.NoErrors();
    }

    [Fact]
    public void TheExitWithTheTreasureWinsAndTheWinScreenPaysOnce()
    {
        // The treasure lies on (1, 5), and the exit, turned 180 degrees, is at (0, 4).
        Play.Enter(Play.Corridor("1,1,5,0,0,0,0", "4,0,4,180,0,0,0"));
        Play.Step(5);
        Assert.True(Play.Holds(Env.TREASURE));
        // From (1, 5) one left turn and blink reach (1, 4). A second left turn faces (0, 4), the
        // exit.
        Game.Run("drag -960 0");
        Play.Step();
        Game.Run("drag -960 0");
        Play.Step();
        Assert.Equal(new Vector2(0, 4), Play.Tile);
        Assert.Contains("Anime", Anim(Play.Item(0, 4, Env.EXIT)).History);

        // Blinking out with the treasure wins: scene 5 shows a 5-coin payout, and the Coins pref
        // becomes 5.
        Play.Step(3);
        Assert.True(GM.hasJustWon);
        Assert.Equal(5, Application.loadedLevel);
        Assert.Equal("5", Game.Named("CoinLabel").GetComponent<UILabel>().text);
        Assert.Equal(5, Game.Coins);

        Game.Run("tap Button_Retry", "wait 1");
        Assert.Equal(2, Application.loadedLevel);
        // Key W wins the retried map at once. This second win shows 0 coins and the total stays 5,
        // so a map pays only once.
        Game.Run("key W", "wait 3");
        Assert.Equal(5, Application.loadedLevel);
        Assert.Equal("0", Game.Named("CoinLabel").GetComponent<UILabel>().text);
        Assert.Equal(5, Game.Coins);
        Game.Run("tap Button_Exit", "wait 1");
        Assert.Equal(3, Application.loadedLevel);
        Game.NoErrors();
    }

    [Fact]
    public void ChallengeMapsPayTheirPrizeOnTheFirstWinOnly()
    {
        Game.ToMenu();
        for (int win = 0; win < 2; win++)
            Game.Run("tap PlayButton", "wait 1", "tap ChallengeMaps", "wait 1", "tap ChallengeMap3", "wait 1", "tap NormalButton", "wait 1.5",
                     "key W", "wait 3", "tap Button_Exit", "wait 1");
        // ChallengeMap3 is won twice with key W. The Coins total is still that of a single prize,
        // while the map's "Challenge_2" pref has reached 2.
        Assert.Equal(50, Game.Coins);
        Assert.Equal(2, PlayerPrefs.GetInt("Challenge_2"));
        Game.NoErrors();
    }

    [Fact]
    public void AWinFromTheEditorReturnsToItAndACardboardOneCountsDownFirst()
    {
        Game.ToEditor();
        // From the editor, Button_Play and then Button_PlayVR start VR play of slot 1. Winning
        // with W goes to scene 4, which asks the player to remove the headset and counts down one
        // per second.
        Game.Run("tap Button_Play", "wait 0.1", "tap Button_PlayVR", "wait 1.5", "key W", "wait 3");
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal("Remove Headset", Game.Named("Title").GetComponent<UILabel>().text);
        string before = Game.Named("Countdown").GetComponent<UILabel>().text;
        Game.Wait(1);
        Assert.Equal(int.Parse(before) - 1, int.Parse(Game.Named("Countdown").GetComponent<UILabel>().text));

        // When the countdown has run out the game is back in scene 1, and slot 1 has been saved
        // with a map text beginning "0,1,0|".
        Game.Wait(6);
        Assert.Equal(1, Application.loadedLevel);
        Assert.StartsWith("0,1,0|", PlayerPrefs.GetString("mapData_slot_1"));
        Game.NoErrors();
    }

    [Fact]
    public void TheExitSceneFollowsWinAndEditorMode()
    {
        Play.Start(Play.Corridor());
        // Each call sets the share intent and the two flags, then asks CalculateExitScene for the
        // next scene. From the editor the result is 1, won or not, and the intent stays set.
        // Outside the editor a win gives 5 and a loss gives 3, and both clear the intent.
        int Exit(bool won, bool editor)
        {
            ShareScoreController.HasIntent = true;
            GM.hasJustWon = won;
            GM.inEditorMode = editor;
            return TransitionController.CalculateExitScene();
        }

        Assert.Equal(1, Exit(true, true));
        Assert.True(ShareScoreController.HasIntent);
        Assert.Equal(1, Exit(false, true));
        Assert.Equal(5, Exit(true, false));
        Assert.False(ShareScoreController.HasIntent);
        Assert.Equal(3, Exit(false, false));
        Assert.False(ShareScoreController.HasIntent);
    }

    [Fact]
    public void TheFacedTileIsChosenByQuarterTurnsAroundTheGridAxes()
    {
        Play.Start(Play.Corridor());
        PlayerCameraController look = Game.Find<PlayerCameraController>();
        (int, int) Faced(float yaw)
        {
            look.Init(0, yaw);
            Play.Player.GetGridIndsFaceDir(out int x, out int y);
            return (x, y);
        }

        Assert.Equal((0, 4), Faced(0));
        Assert.Equal((0, 4), Faced(44));
        Assert.Equal((1, 5), Faced(46));
        Assert.Equal((1, 5), Faced(134));
        Assert.Equal((0, 6), Faced(136));
        Assert.Equal((-1, 5), Faced(270));
        Assert.Equal((0, 4), Faced(359));
    }
}
