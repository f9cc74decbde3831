// Stand-ins for the outside services the game calls: Unity Analytics and Bugsnag (print what
// they are given), Unity Ads (calls back Failed unless a test sets the result through
// UnityStandIn.Ads), and the namespaces UnityEngine.UI, .SceneManagement and .SocialPlatforms,
// which the scripts import.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Engine.Print("Analytics: " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Initialize(string appId) => Engine.Print("Advertisement.Initialize " + appId);

        public static void Show(string zoneId, ShowOptions options)
        {
            ShowResult result = Ads.Result;
            Engine.Print("Advertisement.Show: " + result);
            options?.resultCallback?.Invoke(result);
        }
    }
}

namespace UnityEngine.UI
{
    public class RawImage : MonoBehaviour { }

    public class Text : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { }
}

namespace UnityStandIn
{
    using UnityEngine.Advertisements;

    /// <summary>The ad network's answer: Failed, unless a test sets it.</summary>
    public static class Ads
    {
        public static ShowResult Result = ShowResult.Failed;

        internal static void Reset() => Result = ShowResult.Failed;
    }
}

/// <summary>Stand-in for the Bugsnag crash reporter: prints the report.</summary>
public static class Bugsnag
{
    public static void Notify(Exception exception) =>
        Engine.Print("Bugsnag: " + exception.GetType().Name + ": " + exception.Message);
}

/// <summary>Stand-in for the spiral particle effect asset: a marker component, no behaviour.</summary>
public class SpiralParticleEffect : UnityEngine.MonoBehaviour { }
