/*
 * Tutorial menu that runs the base menu start first, then clears InAction and shows TutorialRoot.
 */
using UnityEngine;

public class TutorialMenuController : MainMenuController
{

	// Use this for initialization
    protected override void Start()
    {
        base.Start();
        MenuButtonController.InAction = false;
        ShowMenu("TutorialRoot");
	}
}
