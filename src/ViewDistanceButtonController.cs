/*
 * Marks one view distance option: Update re-reads the saved ViewDistance, and when it changes
 * disables the button whose value matches it. A press saves this value and applies the visual
 * settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewDistanceButtonController : MonoBehaviour {

    public float value;
    private float lastValue = -999; 


	void Start () {
	}
	
	void Update () {
        float current = PlayerPrefs.GetFloat("ViewDistance", 0);
        if (current != lastValue)
        {
            lastValue = current;
            GetComponent<UIButton>().isEnabled = (lastValue != value);
        }
	}

    void OnPress()
    {
        PlayerPrefs.SetFloat("ViewDistance", value);
        FindObjectOfType<ApplyVIsualSettings>().Apply();
    }
}
