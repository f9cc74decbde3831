using UnityEngine;
using static Kit;

public static partial class SceneList
{
    /// <summary>Scene 3: the main menu.</summary>
    static void Menu()
    {
        GameObject root = Obj("UI Root");
        MainMenuContainer container = Make<MainMenuContainer>("MainMenuContainer", root.transform);

        MainMenuTitle title = Make<MainMenuTitle>("MainMenuTitle", root.transform, 0, 700);
        Label("Label", title.transform, "");

        GameObject back = Obj("BackButton", root.transform, -800, -420);
        Add<UISprite>(back).spriteName = "back";
        Add<UIButton>(back);
        Add<MainMenuBackButtonController>(back);
        Add<MenuButtonController>(back);
        Label("Label", back.transform, "Back");

        MainMenuController menuRoot = Make<MainMenuController>("MainMenuRoot", container.transform);
        MenuButton("PlayButton", menuRoot.transform, 0, 150, "Play");
        MenuButton("CreateButton", menuRoot.transform, 0, 0, "Create");
        MenuButton("HowToPlay", menuRoot.transform, 0, -150, "How to play");
        MenuButton("Settings", menuRoot.transform, 0, -300, "Settings");
    }

    static UIButton MenuButton(string name, Transform parent, float x, float y, string caption)
    {
        UIButton button = Button(name, parent, x, y, caption);
        Add<MenuButtonController>(button.gameObject);
        return button;
    }
}
