/*
 * Button handlers that switch the game manager's CardboardMode flag on or off, then call the
 * parent AdManager's ShowAdThenMove with 3.
 */
using UnityEngine;

public class ModeSelect : MonoBehaviour {

    public void VR()
    {
        Singleton<GameManager>.Instance.CardboardMode = true;
        GetComponentInParent<AdManager>().ShowAdThenMove(3);
    }
    public void Normal()
    {
        Singleton<GameManager>.Instance.CardboardMode = false;
        GetComponentInParent<AdManager>().ShowAdThenMove(3);
    }
}
