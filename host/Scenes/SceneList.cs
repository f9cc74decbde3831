// The build's scene list (Unity's build settings): one method a scene, creating the objects and
// components that scene holds and setting their serialized fields.
using UnityStandIn;

public static partial class SceneList
{
    public static void Register()
    {
        Engine.AddScene(0, "Splash", Splash);
        Engine.AddScene(3, "LevelSelect", Menu);
        Engine.AddScene(9, "ModeSelect", ModeSelectScene);
    }
}
