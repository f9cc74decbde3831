/*
 * Opens an external page 0.1 s after a press, then keeps the button disabled for one second; the
 * pressed flag ignores repeat presses during that time.
 */
using UnityEngine;

public class MainMenuBuyCardboard : MonoBehaviour {

    bool pressed = false;

    void OnPress()
    {
        if (pressed)
            return;


        pressed = true;
        Invoke("Open", 0.1f);


    }

    void Open()
    {
        Application.OpenURL("http://www.viewer-shop.example/embed/?ref=REFERRAL_ID_PLACEHOLDER");
        GetComponent<UIButton>().isEnabled = false;
        Invoke("BackOn", 1f);
    }

    void BackOn()
    {
        pressed = false;
        GetComponent<UIButton>().isEnabled = true;
    }
}
