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

    public static void Run(params string[] commands)
    {
        foreach (string c in commands) Commands.Run(c);
    }

    public static void Wait(float seconds) => Engine.RunSeconds(seconds);

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static GameObject Named(string name) => Engine.SceneObjects().FirstOrDefault(go => go.name == name);

    public static bool Printed(string text) => Engine.Printed.Any(l => l.Contains(text));

    public static int Count(string text) => Engine.Printed.Count(l => l.Contains(text));

    public static bool Enabled(string button) => Named(button).GetComponent<UIButton>().isEnabled;

    public static void NoErrors() => Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors.Select(e => e.ToString())));
}
