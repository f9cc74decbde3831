/*
 * Drives the menus through the host's typed commands (tap, key, wait) and reads back the active
 * panel, the loaded scene, GameManager fields and PlayerPrefs. The tests cover the panel stack and
 * its Back button, how challenge and created maps set the map text and level id, how a slot opens
 * the editor, the paged tutorial, the settings, outside links that reload the menu, and which keys
 * quit or change scene. Most tests start at the menu through Game.ToMenu. Each test also calls
 * Game.NoErrors, so any error the engine logs fails it.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>The main menu, how to play and the settings, played through the host's commands.</summary>
public class MenuTests
{
    /// <summary>
    /// Found again on each access rather than kept, so it reads whichever GameManager the current
    /// scene holds.
    /// </summary>
    static GameManager GM => Game.Find<GameManager>();

    [Fact]
    public void PanelsOpenOneAtATimeAndBackReturnsThroughTheStack()
    {
        Game.ToMenu();

        // The second tap comes with no wait in between, and it doesn't open the Create panel: only
        // one panel opens at a time.
        Game.Run("tap PlayButton", "tap CreateButton", "wait 1");
        Assert.Equal("MainMenuPlay", MainMenuController.ActiveMenu.name);
        Assert.Equal("Play", Game.Named("Title").GetComponent<UILabel>().text);

        Game.Run("tap ChallengeMaps", "wait 1");
        Assert.Equal("Play -> Challenge Maps", Game.Named("Title").GetComponent<UILabel>().text);
        // Opening a sub-panel moves the Play panel aside, to a local x of -2160, checked to one
        // decimal place.
        Assert.Equal(-2160f, Game.Named("MainMenuPlay").transform.localPosition.x, 1);

        Game.Run("tap BackButton", "wait 1");
        Assert.Equal("MainMenuPlay", MainMenuController.ActiveMenu.name);
        Game.Run("tap BackButton", "wait 1");
        Assert.Equal("MainMenuRoot", MainMenuController.ActiveMenu.name);
        // At the root of the stack no Back button is on screen, so UIInput.Find returns null.
        Assert.Null(UIInput.Find("BackButton"));
        Game.NoErrors();
    }

    [Fact]
    public void ChallengeMapsLoadThePlaySceneWithTheirMap()
    {
        Game.ToMenu();

        // ChallengeMap2 selects ChallengeMaps[1], and the level id is "Challenge_" plus that
        // zero-based index. ChallengeMap4 later gives "Challenge_3" in the same way.
        Game.Run("tap PlayButton", "wait 1", "tap ChallengeMaps", "wait 1", "tap ChallengeMap2", "wait 1");
        Assert.Equal("PlayModeSelection", MainMenuController.ActiveMenu.name);
        Game.Run("tap NormalButton", "wait 1");

        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal("Challenge_1", GM.levelId);
        Assert.Equal(MainMenuContainer.ChallengeMaps[1], GM.MapDataString);
        Assert.False(GM.CardboardMode);
        Assert.False(GM.inEditorMode);

        // This time no mode is tapped after ChallengeMap4. The play scene still loads, and with
        // CardboardMode on.
        Game.Run("key Escape", "wait 1", "tap PlayButton", "wait 1", "tap ChallengeMaps", "wait 1", "tap ChallengeMap4", "wait 1");

        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal("Challenge_3", GM.levelId);
        Assert.True(GM.CardboardMode);
        Game.NoErrors();

        // With three challenge maps, only their three buttons take taps.
        string[] all = MainMenuContainer.ChallengeMaps;
        // ChallengeMaps is static and shared by every test that runs after this one, so it is cut
        // to three maps only inside try and restored in finally. ToMenu rebuilds the menu so that
        // the shorter list is used.
        MainMenuContainer.ChallengeMaps = new[] { all[0], all[1], all[2] };
        try
        {
            Game.ToMenu();
            Game.Run("tap PlayButton", "wait 1", "tap ChallengeMaps", "wait 1");
            Assert.True(Game.Enabled("ChallengeMap3"));
            Assert.False(Game.Enabled("ChallengeMap4"));
            Assert.False(Game.Enabled("ChallengeMap5"));
        }
        finally
        {
            MainMenuContainer.ChallengeMaps = all;
        }
    }

    [Fact]
    public void CreatedMapsOpenOnlyForSavedSlotsWithTheirTextsHashAsLevelId()
    {
        Game.Fresh();
        Game.Boot();
        string map = MainMenuContainer.ChallengeMaps[2];
        // The map is saved after Boot but before normal play is chosen, so the Created maps panel,
        // which opens later, finds it in slot 2.
        PlayerPrefs.SetString("mapData_slot_2", map);
        Game.Run("tap NormalButton", "wait 1", "tap PlayButton", "wait 1", "tap CreatedMaps", "wait 1");

        // Created1 is off because slot 1 holds no text, while Created2 takes taps. Saved2 stays
        // off even though slot 2 holds a map.
        Assert.False(Game.Enabled("Created1"));
        Assert.True(Game.Enabled("Created2"));
        Assert.False(Game.Enabled("Saved2"));
        Game.Run("tap Created2", "wait 1");

        Assert.Equal("PlayModeSelection", MainMenuController.ActiveMenu.name);
        Assert.Equal(map, GM.MapDataString);
        // A created map has no fixed name, so its level id is the MD5 hash of its text: the same
        // text always gives the same id.
        Assert.Equal(Utils.CalculateMD5Hash(map), GM.levelId);
        Game.NoErrors();
    }

    [Fact]
    public void ASlotOpensTheEditorForThatSlot()
    {
        Game.ToMenu();

        Game.Run("tap CreateButton", "wait 1", "tap Slot3", "wait 1");

        // In normal mode a slot opens the scene at GS.eDesign and records the slot number, counted
        // from 1 as in the button names, in MapDataSlotIndex.
        Assert.Equal((int)GS.eDesign, Application.loadedLevel);
        Assert.Equal(3, GM.MapDataSlotIndex);
        Assert.True(GM.inEditorMode);

        // With CardboardMode set directly on the GameManager, the same route opens the
        // GS.eDesignVR scene instead.
        GM.CardboardMode = true;
        Game.Run("key Escape", "wait 1", "tap CreateButton", "wait 1", "tap Slot1", "wait 1");
        Assert.Equal((int)GS.eDesignVR, Application.loadedLevel);
        Game.NoErrors();
    }

    [Fact]
    public void TutorialShowsEachPageAfterItsFadeThenStartsOver()
    {
        Game.ToMenu();
        Game.Run("tap HowToPlay", "wait 1");
        Assert.Equal((int)GS.eIndex, Application.loadedLevel);
        UITexture picture = Game.Named("Tutorial").GetComponent<UITexture>();

        // A page changes only after its fade. 0.2 seconds after a tap Editor1 still shows; with
        // the later taps 1.5 seconds apart, the pictures reach Editor3.
        Game.Run("tap Editor", "wait 1");
        Assert.Equal("Editor1", picture.mainTexture.name);
        Game.Run("tap Tutorial", "wait 0.2");
        Assert.Equal("Editor1", picture.mainTexture.name);
        Game.Run("wait 1.5", "tap Tutorial", "wait 1.5", "tap Tutorial", "wait 1.5");
        Assert.Equal("Editor3", picture.mainTexture.name);
        // Scene loads are counted from the engine's "== scene 6" log lines, because a reload keeps
        // the same loaded level number. A tap on the last page starts over by loading scene 6
        // again.
        int loads = Game.Count("== scene 6");

        Game.Run("tap Tutorial", "wait 1");
        Assert.Equal(loads + 1, Game.Count("== scene 6"));
        // The tutorial's own Back button leaves for scene 3, the menu.
        Game.Run("tap TutorialBackButton", "wait 1");
        Assert.Equal(3, Application.loadedLevel);
        Game.NoErrors();
    }

    [Fact]
    public void ASettingIsStoredAppliedAndItsButtonMarkedCurrent()
    {
        Game.ToMenu();
        Game.Run("tap Settings", "wait 1");
        // The current setting's button is off. A button takes taps only while its choice is not
        // the current one.
        Assert.False(Game.Enabled("ViewNormal"));

        Game.Run("tap ViewFar", "tap LightHigh", "tap CardboardUIOn", "wait 0.1");

        // The stored values and the scene change within the 0.1 second wait: ViewFar stores 1
        // under ViewDistance and sets the fog density to 0.02, and LightHigh sets the main light's
        // intensity to 1.5.
        Assert.Equal(1f, PlayerPrefs.GetFloat("ViewDistance", 0));
        Assert.Equal(0.02f, RenderSettings.fogDensity, 4);
        Assert.Equal(1.5f, Game.Named("MainLight").GetComponent<Light>().intensity);
        Assert.True(Cardboard.SDK.EnableSettingsButton);
        Assert.False(Game.Enabled("ViewFar"));
        Assert.True(Game.Enabled("ViewNormal"));
        Game.NoErrors();
    }

    [Fact]
    public void OutsideLinksOpenTheBrowserAndTheMenuReloadsOnReturn()
    {
        Game.ToMenu();
        // Menu reloads are counted from "== scene 3" log lines, because the loaded level is 3 both
        // before and after a reload.
        int loads = Game.Count("== scene 3");

        // While the browser is open the button takes no taps. About a second later the menu scene
        // loads again, as on a return from the browser.
        Game.Run("tap BuyCardboard", "wait 0.2");
        Assert.True(Game.Printed("OpenURL: http://www.viewer-shop.example/"));
        Assert.False(Game.Enabled("BuyCardboard"));
        Game.Run("wait 1");
        Assert.Equal(loads + 1, Game.Count("== scene 3"));

        // CommunityMaps on the Play panel opens its own address the same way, and its return
        // brings the count to two reloads.
        Game.Run("tap PlayButton", "wait 1", "tap CommunityMaps", "wait 1.5");
        Assert.True(Game.Printed("OpenURL: http://maps.example/map-listings/"));
        Assert.Equal(loads + 2, Game.Count("== scene 3"));
        Game.NoErrors();
    }

    [Fact]
    public void EscapeQuitsOnlyFromTheRootMenuAndOtherKeysChangeScene()
    {
        Game.ToMenu();
        // After three seconds on the menu the version label is filled in and the pendulum's audio
        // source has played at least once.
        Game.Wait(3);
        Assert.Equal("Version 0.0.1", Game.Named("Version").GetComponent<TextMesh>().text);
        Assert.NotEmpty(Game.Named("Pendulum").GetComponent<AudioSource>().History);
        // From a panel other than the root, Escape goes back to the root panel and doesn't ask to
        // quit.
        Game.Run("tap Settings", "wait 1", "key Escape", "wait 1");
        Assert.False(Engine.QuitRequested);
        Assert.Equal("MainMenuRoot", MainMenuController.ActiveMenu.name);

        Game.Run("tap HowToPlay", "wait 1", "key Escape", "wait 1");
        Assert.Equal(3, Application.loadedLevel);

        int loads = Game.Count("== scene 3");
        // R reloads the current scene and E loads scene 1. From scene 1 the first Escape leads
        // back to the menu root, and only the second Escape, at the root, requests the quit.
        Game.Run("key R", "wait 1");
        Assert.Equal(loads + 1, Game.Count("== scene 3"));
        Game.Run("key E", "wait 1");
        Assert.Equal(1, Application.loadedLevel);
        Game.Run("key Escape", "wait 1", "key Escape");
        Assert.True(Engine.QuitRequested);
        Game.NoErrors();
    }
}
