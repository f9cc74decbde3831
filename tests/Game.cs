using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as the host does, on a fresh data folder, and drives it with the
/// host's typed commands.</summary>
public static class Game
{
    public static string DataPath { get; private set; }

    static Shortener s_Shortener;

    /// <summary>The replacement URL shortener, on a loopback port picked for this run.</summary>
    public static Shortener UrlShortener
    {
        get
        {
            if (s_Shortener != null) return s_Shortener;
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return s_Shortener = new Shortener(port);
        }
    }

    /// <summary>A fresh player on a new, empty data folder.</summary>
    public static void Fresh()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "blink-tests", Guid.NewGuid().ToString("N"));
        Restart();
    }

    /// <summary>Quits and starts again on the same data folder (the saved PlayerPrefs stay).</summary>
    public static void Restart()
    {
        Environment.SetEnvironmentVariable("BLINK_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("BLINK_GOOGLEAPIS", UrlShortener.BaseUrl);
        Engine.Output = TextWriter.Null;
        Engine.Reset();
        MenuButtonController.InAction = false;
        ShareScoreController.HasIntent = false;
        SceneList.Register();
    }

    /// <summary>Boots at scene 0 and lets the boot route run.</summary>
    public static void Boot()
    {
        Engine.Start(0);
        Engine.RunSeconds(1f);
    }

    /// <summary>A fresh start, normal play chosen, at the main menu.</summary>
    public static void ToMenu()
    {
        Fresh();
        Boot();
        Run("tap NormalButton", "wait 1");
    }

    /// <summary>From the menu, Create and a slot: the editor, with these coins.</summary>
    public static void ToEditor(int coins = 0, int slot = 1, string map = null)
    {
        ToMenu();
        PlayerPrefs.SetInt("Coins", coins);
        if (map != null) PlayerPrefs.SetString("mapData_slot_" + slot, map);
        Run("tap CreateButton", "wait 1", "tap Slot" + slot, "wait 1");
    }

    public static MapEditorManager Editor => Find<MapEditorManager>();

    public static MapTile Tile(int x, int y) => Find<MapGrid>().GetTileAt(x, y);

    /// <summary>A finger on the top of the tile's collider, as the editor camera sees it.</summary>
    public static void TapTile(int x, int y)
    {
        MapTile tile = Tile(x, y);
        float top = tile.transform.FindChild("ItemCollider").gameObject.activeSelf ? 1f : 0.1f;
        Vector3 p = Camera.main.WorldToScreenPoint(tile.transform.position + new Vector3(0, top, 0));
        Run(FormattableString.Invariant($"touch {p.x} {p.y}"), "wait 0.3");
    }

    public static int Coins => PlayerPrefs.GetInt("Coins");

    public static string Info => Named("InfoText").GetComponent<UILabel>().text;

    public static bool InfoShown => Named("InfoPopup").activeSelf;

    public static void Run(params string[] commands)
    {
        foreach (string c in commands) Commands.Run(c);
    }

    public static void Wait(float seconds) => Engine.RunSeconds(seconds);

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static GameObject Named(string name) => Engine.SceneObjects().FirstOrDefault(go => go.name == name);

    public static bool Printed(string text) => Engine.Printed.Any(l => l.Contains(text));

    public static int Count(string text) => Engine.Printed.Count(l => l.Contains(text));

    /// <summary>Whether the button of that name (or on-screen caption) takes taps.</summary>
    public static bool Enabled(string button) => (UIInput.Find(button) ?? Named(button)).GetComponent<UIButton>().isEnabled;

    /// <summary>No errors but those the game's own death handlers throw when a trap keeps
    /// touching the player in the second before death (they deactivate the AI twice).</summary>
    public static void NoErrorsButRepeatedDeaths() =>
        Assert.All(Engine.Errors, e => Assert.Contains("BlinkEffect.RemoveObjects", e.StackTrace));

    public static void NoErrors() => Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors.Select(e => e.ToString())));
}
