using UnityEngine;

public class MainMenuPlayMode : MainMenuController
{
    /// <summary>
    /// These override the base tween, so calls through a MainMenuController reference, such as
    /// ActiveMenu.HideMenu, move this panel at once.
    /// </summary>
    public override void ShowMenu()
    {
        backButton.Show(name);
        MainMenuController.ActiveMenu = this;
        transform.localPosition = StartPosition;
    }

    public override void HideMenu()
    {
        transform.localPosition = EndPosition;
    }
}
