using UnityEngine;

public class MainMenuPlayMode : MainMenuController
{
    /// <summary>
    /// These are declared without override, so calls through a MainMenuController reference, such
    /// as ActiveMenu.HideMenu, still run the base tween.
    /// </summary>
    public virtual void ShowMenu()
    {
        backButton.Show(name);
        MainMenuController.ActiveMenu = this;
        transform.localPosition = StartPosition;
    }

    public virtual void HideMenu()
    {
        transform.localPosition = EndPosition;
    }
}
