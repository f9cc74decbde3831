/*
 * One option button for the stored LightLevel setting; pressing saves this button's value and
 * reapplies visual settings.
 */
using UnityEngine;

public class LightLevelButtonController : MonoBehaviour
{

    float lastValue = -999f;
    public float value = 0f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        float lightLevel = PlayerPrefs.GetFloat("LightLevel", 0f);

        if (lightLevel != lastValue)
        {
            lastValue = lightLevel;
            // Disabled while the stored level equals this button's value, marking it as the
            // current choice.
            GetComponent<UIButton>().isEnabled = (lastValue == value) ? false : true;
        }
    }

    void OnPress()
    {

        PlayerPrefs.SetFloat("LightLevel", value);
        FindObjectOfType<ApplyVIsualSettings>().Apply();
    }

}
