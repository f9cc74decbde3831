// The program's start: registers the build's scene list, boots scene 0, then runs the frame
// loop on typed commands, one a line (see README.md).
using System;
using System.Globalization;
using UnityEngine;
using UnityStandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        SceneList.Register();
        Engine.Start(0);
        Engine.RunSeconds(1f);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
            Commands.Run(line);
        }
        PlayerPrefs.Save();
        return 0;
    }
}

/// <summary>The typed commands: what a player's finger, keys, viewer and phone do.</summary>
public static class Commands
{
    const string Help = "commands: tap NAME | touch X Y | drag DX DY | doubletap | key KEYCODE | trigger | head YAW PITCH | link URL | wait SECONDS | show | quit";

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Run(string line)
    {
        string[] p = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0 || p[0].StartsWith("#")) return;
        string[] a = p.Length > 1 ? p[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
        try
        {
            switch (p[0])
            {
                case "tap":
                    string result = UIInput.Tap(p[1].Trim());
                    if (result != null) Console.WriteLine(result);
                    break;
                case "touch": InputFeed.Tap(new Vector2(F(a[0]), F(a[1]))); break;
                case "drag": InputFeed.Drag(F(a[0]), F(a[1])); break;
                case "doubletap": InputFeed.DoubleTap(new Vector2(Screen.width / 2f, Screen.height / 2f)); break;
                case "key": InputFeed.Key((KeyCode)Enum.Parse(typeof(KeyCode), a[0], true)); break;
                case "trigger": CardboardFeed.Trigger(); break;
                case "head": CardboardFeed.Head(F(a[0]), F(a[1])); break;
                case "link": Link(p[1].Trim()); break;
                case "wait": Engine.RunSeconds(F(a[0])); break;
                case "show": foreach (string s in UIInput.Show()) Console.WriteLine(s); break;
                case "quit": Engine.Quit(); break;
                default: Console.WriteLine(Help); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine(Help);
        }
    }

    /// <summary>The phone hands the game a shared link, as the Android plug-in does: a message
    /// to the object holding ShareScoreController.</summary>
    static void Link(string url)
    {
        ShareScoreController share = UnityEngine.Object.FindObjectOfType<ShareScoreController>();
        if (share == null)
        {
            Console.WriteLine("no ShareScoreController in this scene");
            return;
        }
        share.gameObject.SendMessage("IncomingLinkAndroid", url);
        Engine.Frame();
    }
}
