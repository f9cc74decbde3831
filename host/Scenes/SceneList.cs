// The build's scene list (Unity's build settings): one method a scene, creating the objects and
// components that scene holds and setting their serialized fields.
using UnityStandIn;

public static partial class SceneList
{
    public static void Register()
    {
        Engine.AddScene(0, "Splash", Splash);
        Engine.AddScene(1, "CustomLevels", EditorScene);
        Engine.AddScene(2, "GameMap", PlayScene);
        Engine.AddScene(3, "LevelSelect", Menu);
        Engine.AddScene(4, "RemoveHeadset", RemoveHeadsetScene);
        Engine.AddScene(5, "WinScreen", WinScene);
        Engine.AddScene(6, "HowToPlay", HowToPlayScene);
        Engine.AddScene(7, "CustomLevelsVR", EditorSceneVR);
        Engine.AddScene(9, "ModeSelect", ModeSelectScene);
    }
}
