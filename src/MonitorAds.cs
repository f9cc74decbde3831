/*
 * Each frame, enables this button only while the ad manager found at start reports an ad
 * available.
 */
using UnityEngine;

public class MonitorAds : MonoBehaviour
{
    AdManager adManager;
    UIButton button;

    void Start()
    {
        adManager = FindObjectOfType<AdManager>();
        button = GetComponent<UIButton>();
    }

    void Update ()
    {
        button.isEnabled = adManager.HasAdAvailable();
    }
}
