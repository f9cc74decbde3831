using UnityEngine;

/// <summary>
/// Single-TextMesh version of SpriteFader. With no TextMesh found, every method only changes the
/// flag.
/// </summary>
public class TextMeshFader : MonoBehaviour
{

    public bool StartFadedIn = false;
	
    [HideInInspector]
    public TextMesh textMesh = null;

    Color textMesh_opaque;
    Color textMesh_transparent;

    bool doFadeIn = false;

    // Use this for initialization
    void Awake()
    {

        doFadeIn = false;



        textMesh = GetComponentInChildren<TextMesh>();

        if (textMesh != null) //If there are any text meshes to fade
        {

            // Forces the opaque alpha to 1, whatever alpha the text was authored with.
            textMesh_opaque = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1);



            textMesh_transparent = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0);

            textMesh.color = textMesh_transparent;
            textMesh.gameObject.SetActive(false);
        }


        if (StartFadedIn)
        {
            FadeIn();
        }

    }

    // Update is called once per frame
    void Update()
    {

        
        if (textMesh != null) //If there are any text meshes to fade
        {
            textMesh.color = Color.Lerp(textMesh.color, doFadeIn ? textMesh_opaque : textMesh_transparent, Time.deltaTime * 4);
        }
        

        if (textMesh != null) //If there are any text meshes to fade
        {
            // The lerp never reaches 0, so the object is switched off below 0.01 alpha; FadeIn
            // turns it back on.
            if (textMesh.color.a <= .01f)
            {
                
                
                textMesh.gameObject.SetActive(false);
            }
        }


    }


    public void FadeOut()
    {
        doFadeIn = false;
        
    }

    public void FadeIn()
    {
        doFadeIn = true;

        if (textMesh != null) //If there are any text meshes to fade
        {
            textMesh.gameObject.SetActive(true);
        }

    }


}
