/*
 * Fades every SpriteRenderer and TextMesh found under this object between its recorded colour and
 * a fully transparent copy. Awake records the colours, makes everything transparent and inactive,
 * and FadeIn reactivates them and sets doFadeIn. Each frame, Update eases every colour toward its
 * current target. After FadeOut, everything is deactivated once the first sprite is nearly
 * invisible. The colour arrays line up by index with the component lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteFader : MonoBehaviour
{

    public bool StartFadedIn = false;

    List<SpriteRenderer> sprites = null;
    Color[] colours_opaque;
    Color[] colours_transparent;

    List<TextMesh> textMeshes = null;
    Color[] textMeshes_opaque;
    Color[] textMeshes_transparent;


    TextMesh textMesh = null;
    Color textMesh_opaque;
    Color textMesh_transparent;

    bool doFadeIn = false;

	// Use this for initialization
    void Awake()
    {

        doFadeIn = false;

        sprites = new List<SpriteRenderer>();
        GetComponentsInChildren<SpriteRenderer>(sprites);
        if (GetComponent<SpriteRenderer>() != null)
            sprites.Add(GetComponent<SpriteRenderer>());

        textMeshes = new List<TextMesh>();
        GetComponentsInChildren<TextMesh>(textMeshes);

        colours_opaque = new Color[sprites.Count];
        colours_transparent = new Color[sprites.Count];

        for (int i = 0; i < sprites.Count; i++)
        {
            colours_opaque[i] = sprites[i].color;
        }

        for (int i = 0; i < colours_opaque.Length; i++)
        {
            // Keeps the recorded RGB and zeroes only alpha, so a sprite captured at (1, 0.5, 0, 1)
            // fades toward (1, 0.5, 0, 0).
            colours_transparent[i] = new Color(colours_opaque[i].r, colours_opaque[i].g, colours_opaque[i].b, 0);
        }


        for (int i = 0; i < sprites.Count; i++)
        {
            sprites[i].color = colours_transparent[i];
            // Everything starts hidden; FadeIn is the only method here that reactivates these
            // objects.
            sprites[i].gameObject.SetActive(false);
        }

        textMeshes_opaque = new Color[textMeshes.Count];
        textMeshes_transparent = new Color[textMeshes.Count];


        for (int i = 0; i < textMeshes.Count; i++)
        {
            textMeshes_opaque[i] = textMeshes[i].color;
        }

        for (int i = 0; i < textMeshes_opaque.Length; i++)
        {
            textMeshes_transparent[i] = new Color(textMeshes_opaque[i].r, textMeshes_opaque[i].g, textMeshes_opaque[i].b, 0);
        }

        for (int i = 0; i < textMeshes.Count; i++)
        {
            textMeshes[i].color = textMeshes_transparent[i];
            textMeshes[i].gameObject.SetActive(false);
        }


        // Runs after the hiding above, so a StartFadedIn object still starts transparent and eases
        // in.
        if (StartFadedIn)
        {
            FadeIn();
        }

	}
	
    // Update is called once per frame
    void Update()
    {

        for (int i = 0; i < sprites.Count; i++)
        {
            // Covers a fraction deltaTime*4 of the remaining gap each frame: at 60 fps that is
            // about 6.7%, so the colour keeps approaching its target without reaching it.
            sprites[i].color = Color.Lerp(sprites[i].color, doFadeIn ? colours_opaque[i] : colours_transparent[i], Time.deltaTime * 4);
        }

        for (int i = 0; i < textMeshes.Count; i++)
        {
            textMeshes[i].color = Color.Lerp(textMeshes[i].color, doFadeIn ? textMeshes_opaque[i] : textMeshes_transparent[i], Time.deltaTime * 6);
        }//If there are any text meshes to fade


        // Only the first sprite's alpha decides, and only while fading out. Since the lerp never
        // reaches 0, the 0.01 threshold is what ends a fade-out. Text fades faster (6 vs 4), so it
        // is already fainter by then.
        if (!doFadeIn && sprites[0].color.a <= .01f)
        {
            for (int i = 0; i < sprites.Count; i++)
            {
                sprites[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < textMeshes.Count; i++)
            {
                textMeshes[i].gameObject.SetActive(false);
            }
        }//Turn off gameobject once it is transparent
        
    }

    [HideInInspector]
    public bool FadedIn
    {
        get
        {
            // Gives the requested direction, not whether the fade has finished.
            return doFadeIn;
        }
    }


    public void FadeOut() 
    {
        // Objects stay active until Update sees the first sprite's alpha reach 0.01.
        doFadeIn = false;

    }

    public void FadeIn()
    {
        doFadeIn = true;

        // Reactivation is immediate, and alpha climbs from whatever value it has, so an
        // interrupted fade-out reverses smoothly.
        for (int i = 0; i < sprites.Count; i++)
        {
            sprites[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < textMeshes.Count; i++)
        {
            textMeshes[i].gameObject.SetActive(true);
        }

    }


}
