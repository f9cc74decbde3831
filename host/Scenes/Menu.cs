using UnityEngine;
using static Kit;

public static partial class SceneList
{
    /// <summary>Scene 3: the main menu, its sliding panels, title and back button.</summary>
    static void Menu()
    {
        GameObject root = Obj("UI Root");
        MainMenuContainer container = Make<MainMenuContainer>("MainMenuContainer", root.transform);
        TitleAndBack(root.transform, "BackButton").gameObject.AddComponent<MenuButtonController>();

        Transform panel = Panel<MainMenuController>("MainMenuRoot", container.transform);
        MenuButton("PlayButton", panel, 0, 300, "Play");
        MenuButton("CreateButton", panel, 0, 150, "Create");
        MenuButton("HowToPlay", panel, 0, 0, "How to play");
        MenuButton("Settings", panel, 0, -150, "Settings");
        Add<MainMenuBuyCardboard>(Button("BuyCardboard", panel, 0, -300, "Buy a Cardboard").gameObject);

        panel = Panel<MainMenuController>("MainMenuPlay", container.transform);
        MenuButton("ChallengeMaps", panel, 0, 225, "Challenge maps");
        MenuButton("CreatedMaps", panel, 0, 75, "Created maps");
        MenuButton("SavedMaps", panel, 0, -75, "Saved maps");
        MenuButton("CommunityMaps", panel, 0, -225, "Community maps");

        panel = Panel<MainMenuController>("MainMenuCreate", container.transform);
        Row(panel, "Slot", "Slot ");
        panel = Panel<MainMenuController>("MainMenuChallengeMaps", container.transform);
        Row(panel, "ChallengeMap", "Challenge ");
        panel = Panel<MainMenuController>("MainMenuCreatedMaps", container.transform);
        Row(panel, "Created", "Map ");
        panel = Panel<MainMenuController>("MainMenuSavedMaps", container.transform);
        Row(panel, "Saved", "Saved ");

        panel = Panel<MainMenuController>("MainMenuSettings", container.transform);
        Label("ViewDistanceLabel", panel, "View distance", -600, 250);
        Setting<ViewDistanceButtonController>("ViewNear", panel, -300, 250, "Near", -1);
        Setting<ViewDistanceButtonController>("ViewNormal", panel, 0, 250, "Normal", 0);
        Setting<ViewDistanceButtonController>("ViewFar", panel, 300, 250, "Far", 1);
        Label("LightLevelLabel", panel, "Light level", -600, 50);
        Setting<LightLevelButtonController>("LightLow", panel, -300, 50, "Dark", -1);
        Setting<LightLevelButtonController>("LightNormal", panel, 0, 50, "Normal", 0);
        Setting<LightLevelButtonController>("LightHigh", panel, 300, 50, "Bright", 1);
        Label("CardboardUILabel", panel, "Cardboard buttons", -600, -150);
        Setting<CardboardUIButtonController>("CardboardUIOff", panel, -300, -150, "Hide", 0);
        Setting<CardboardUIButtonController>("CardboardUIOn", panel, 0, -150, "Show", 1);
        MenuButton("ButtonClose", panel, 0, -350, "Close");

        panel = Panel<MainMenuPlayMode>("PlayModeSelection", container.transform);
        Label("Question", panel, "How will you play this map?", 0, 200);
        MenuButton("VRButton", panel, -300, 0, "Cardboard VR");
        MenuButton("NormalButton", panel, 300, 0, "Normal");
        MenuButton("ButtonClose", panel, 0, -250, "Close");

        TextMesh version = Make<TextMesh>("Version", null, 700, -500, 10);
        Add<SetVersionTo3DText>(version.gameObject).Text3D = version;
        AudioSource creak = Make<AudioSource>("Pendulum", null, 0, 400, 10);
        creak.clip = Clip("PendulumCreak");
        Add<MainMenuPendulum>(creak.gameObject);
        Light light = Make<Light>("MainLight", null, 0, 500, 0);
        light.tag = "MainLight";
        Make<ApplyVIsualSettings>("VisualSettings");
    }

    /// <summary>The shared title above the panels and the back button under them.</summary>
    static MainMenuBackButtonController TitleAndBack(Transform root, string backName)
    {
        Label("Title", Make<MainMenuTitle>("MainMenuTitle", root, 0, 700).transform, "");
        GameObject back = Obj(backName, root, -800, -420);
        Add<UISprite>(back).spriteName = "back";
        Add<UIButton>(back);
        Label("Label", back.transform, "Back");
        return Add<MainMenuBackButtonController>(back);
    }

    static Transform Panel<T>(string name, Transform parent) where T : MainMenuController => Make<T>(name, parent).transform;

    static UIButton MenuButton(string name, Transform parent, float x, float y, string caption)
    {
        UIButton button = Button(name, parent, x, y, caption);
        Add<MenuButtonController>(button.gameObject);
        return button;
    }

    /// <summary>Buttons NAME1 to NAME5 in a row.</summary>
    static void Row(Transform panel, string name, string caption)
    {
        for (int i = 1; i <= 5; i++) MenuButton(name + i, panel, (i - 3) * 320, 0, caption + i);
    }

    static void Setting<T>(string name, Transform panel, float x, float y, string caption, float value) where T : MonoBehaviour
    {
        T setting = Add<T>(Button(name, panel, x, y, caption).gameObject);
        Set(setting, "value", value);
    }
}
