using UnityEngine;

/// <summary>
/// Applies the settings buttons' choices to the scene. ViewDistance and LightLevel are -1, 0 or 1
/// (less, normal, more): the fog thins as the view distance grows, and the main light brightens
/// with the light level. CardBoardUI 1 shows the Cardboard viewer's own settings button and
/// alignment marker.
/// </summary>
public class ApplyVIsualSettings : MonoBehaviour
{
    void Start()
    {
        Apply();
    }

    public void Apply()
    {
        float viewDistance = PlayerPrefs.GetFloat("ViewDistance", 0f);
        float lightLevel = PlayerPrefs.GetFloat("LightLevel", 0f);
        bool cardboardUI = PlayerPrefs.GetFloat("CardBoardUI", 0f) == 1f;

        RenderSettings.fogDensity = 0.04f * (1f - 0.5f * viewDistance);

        GameObject mainLight = GameObject.FindGameObjectWithTag("MainLight");
        if (mainLight != null)
        {
            mainLight.GetComponent<Light>().intensity = 1f + 0.5f * lightLevel;
        }

        Cardboard.SDK.EnableSettingsButton = cardboardUI;
        Cardboard.SDK.EnableAlignmentMarker = cardboardUI;
    }
}
