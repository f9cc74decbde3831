using UnityEngine;

public class MonitorAds : MonoBehaviour
{
    AdManager adManger;
    UIButton button;

    void Start()
    {
        adManger = FindObjectOfType<AdManager>();
        button = GetComponent<UIButton>();
    }

    void Update ()
    {
        button.isEnabled = adManger.HasAdAvailable();
    }
}
