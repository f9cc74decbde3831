using UnityEngine;
using static Kit;

public static partial class SceneList
{
    /// <summary>Scene 6: how to play, three picture pages for each of three topics.</summary>
    static void HowToPlayScene()
    {
        GameObject root = Obj("UI Root");
        Add<TutorialBackButton>(TitleAndBack(root.transform, "TutorialBackButton").gameObject);

        TutorialController tutorial = Make<TutorialController>("Tutorial", root.transform);
        Add<UITexture>(tutorial.gameObject);
        tutorial.HowToPlay = new[] { Tex("HowToPlay1"), Tex("HowToPlay2"), Tex("HowToPlay3") };
        tutorial.Create = new[] { Tex("Editor1"), Tex("Editor2"), Tex("Editor3") };
        tutorial.Share = new[] { Tex("Sharing1"), Tex("Sharing2"), Tex("Sharing3") };

        Transform panel = Panel<TutorialMenuController>("TutorialRoot", root.transform);
        Add<TutorialButtonController>(Button("HowToPlay", panel, 0, 150, "How to play").gameObject);
        Add<TutorialButtonController>(Button("Editor", panel, 0, 0, "The editor").gameObject);
        Add<TutorialButtonController>(Button("Sharing", panel, 0, -150, "Sharing").gameObject);
    }
}
