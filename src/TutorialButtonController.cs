/*
 * After the press delay, shows the tutorial named after this button.
 */
using UnityEngine;

public class TutorialButtonController : MenuButtonController
{
    protected override void DoAction()
    {
        GameObject.FindObjectOfType<TutorialController>().ShowTutorial(name);
    }
}
