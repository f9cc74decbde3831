/*
 * On press, clears MenuButtonController.InAction and has SceneTransitionManager load scene 3.
 */
using UnityEngine;

public class TutorialBackButton : MonoBehaviour {

    void OnPress()
    {
        MenuButtonController.InAction = false;
        Singleton<SceneTransitionManager>.Instance.LoadScene(3, false, false);
    }
}
