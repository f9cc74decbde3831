/*
 * Shows a chosen set of tutorial pictures one page at a time, fading through black between pages,
 * and reloads the current scene after the last page. ShowTutorial picks the set by name and starts
 * at page zero, and each accepted press moves on one page. Presses are locked out from each page
 * change until its fade-in finishes.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {
    /// <summary>
    /// 0 - HOW TO PLAY
    /// 1 - EDITOR
    /// 2 - SHARE
    /// </summary>
    public Texture[] HowToPlay;
    public Texture[] Create;
    public Texture[] Share;

    Texture[] currentSet;
    int page;
    UITexture texture;
    bool canPress;
    float fadeDuration = 0.5f;
    Color col = Color.white;
    public void ShowTutorial(string tname)
    {
        Debug.Log(tname);
        texture = GetComponent<UITexture>();
        
        switch (tname)
        {
            case "HowToPlay":
                Begin(HowToPlay);
                break;
            case "Editor":
                Begin(Create);
                break;
            case "Sharing":
                Begin(Share);
                break;
        }
    }

    public void OnPress()
    {
        // Presses are dropped while a page change is fading, and canPress starts false, so nothing
        // registers before the first fade-in ends.
        if (!canPress)return;
        canPress = false;
        showNext();
    }

    void Begin(Texture[] set)
    {
        currentSet = set;
        page = 0;
        showNext();
    }

    void showNext()
    {
        // With three pictures, showing pages 0, 1 and 2 leaves page at 3, so the fourth call
        // reloads the scene instead.
        if (page >= currentSet.Length)
        {
            Singleton<SceneTransitionManager>.Instance.LoadScene(Application.loadedLevel,false,false);
            return;
        }
        // The picture fades to black over fadeDuration seconds and is swapped at its darkest point.
        LeanTween.value(gameObject, 1f, 0f, fadeDuration).setOnUpdate((float val) =>
        {
            col.r = col.g = col.b = val;
            texture.color = col;
        }).setEase(LeanTweenType.easeOutQuad).setOnComplete(SwitchTexture);

        // After a delay of fadeDuration, the picture fades back in over 1 second, then presses are
        // allowed again.
        LeanTween.value(gameObject, 0f, 1f, 1f).setOnUpdate((float val) =>
        {
            col.r = col.g = col.b = val;
            texture.color = col;
        }).setEase(LeanTweenType.easeOutQuad).setOnComplete(SwitchTexture).setDelay(fadeDuration).setOnComplete(ReadyNext);
        
    }

    void SwitchTexture()
    {
        texture.mainTexture = currentSet[page];
        page++;
    }

    void ReadyNext()
    {
        canPress = true;
    }
}
