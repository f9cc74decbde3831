/*
 * Boots the game from Game.Fresh and follows the first screens. It opens in scene 9, and tapping
 * NormalButton or VRButton leads to the menu in scene 3 with CardboardMode off or on. The normal
 * path also expects a printed non-fatal InvalidOperationException report and a Scene9 analytics
 * line.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstStartGoesThroughModeChoiceToTheMenu()
    {
        Game.Fresh();
        Game.Boot();
        Assert.Equal(9, Application.loadedLevel);

        Game.Run("tap NormalButton", "wait 1");

        Assert.Equal(3, Application.loadedLevel);
        Assert.False(Game.Find<GameManager>().CardboardMode);
        Assert.Equal("MainMenuRoot", MainMenuController.ActiveMenu.name);
        Assert.Equal(0f, MainMenuController.ActiveMenu.transform.localPosition.x, 3);
        Assert.True(Game.Printed("Bugsnag: InvalidOperationException: Non-fatal"));
        Assert.True(Game.Printed("Analytics: Scene9"));
        Game.NoErrors();
    }

    [Fact]
    public void ChoosingVRSetsCardboardMode()
    {
        Game.Fresh();
        Game.Boot();

        Game.Run("tap VRButton", "wait 1");

        Assert.Equal(3, Application.loadedLevel);
        Assert.True(Game.Find<GameManager>().CardboardMode);
        Game.NoErrors();
    }

    [Fact]
    public void FirstRunClearsTheMapSlotsAndLaterRunsKeepThem()
    {
        Game.Fresh();
        PlayerPrefs.SetString("mapData_slot_2", MainMenuContainer.ChallengeMaps[0]);
        PlayerPrefs.Save();
        Game.Restart();
        Game.Boot();
        // The first Boot after Fresh empties slot 2 even though a map was saved there before it,
        // while the same map saved afterwards survives the next Restart and Boot.
        Assert.Equal(string.Empty, PlayerPrefs.GetString("mapData_slot_2"));
        PlayerPrefs.SetString("mapData_slot_2", MainMenuContainer.ChallengeMaps[0]);
        PlayerPrefs.Save();

        Game.Restart();
        Game.Boot();

        Assert.Equal(MainMenuContainer.ChallengeMaps[0], PlayerPrefs.GetString("mapData_slot_2"));
    }
}
