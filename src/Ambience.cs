/*
 * Plays an ambient 2D sound quietly at random intervals; each play schedules the next after 5 to
 * 14 whole seconds.
 */
using UnityEngine;

public class Ambience : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        NextInvoke();
    }

    void NextInvoke()
    {
        Invoke("InvokedTrigger", Random.Range(5, 15));
    }

    void InvokedTrigger()
    {
        SFX.I.Play2DFrom(SFX.I.AmbienceA, 0.1f);

        NextInvoke();
    }
}
