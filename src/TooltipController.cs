/*
 * On the first mouse press, fades the tooltip texture out over a quarter second, then fades the
 * background after a half-second delay, and destroys the object when that second fade ends.
 */
using UnityEngine;

public class TooltipController : MonoBehaviour
{
    public UITexture tex;
    public UISprite bg;

    bool faded;

	void Update ()
    {
        if (faded)
            return;
        if(Input.GetMouseButtonDown( 0))
        {
            // Set before the tweens start, so later clicks don't start more fades.
            faded = true;
            LeanTween.value(gameObject, 1, 0, 0.25f).setOnUpdate((float val) =>
            {
                tex.alpha = val;
            }).setEase(LeanTweenType.easeOutQuad);

            LeanTween.value(gameObject, 1, 0, 0.25f).setOnUpdate((float val) =>
            {
                bg.alpha = val;
            }).setEase(LeanTweenType.easeOutQuad).setDelay(0.5f).setOnComplete(Kill);
        }
	}
    void Kill()
    {
        Destroy(gameObject);
    }
}
