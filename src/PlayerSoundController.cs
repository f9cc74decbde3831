/*
 * Loops ambience and plays breathing whose pace follows a fear level. While the AI is not blocked
 * and mag1 is 21 or less, scared grows 10% per frame; otherwise it decays 1% per frame. The breath
 * interval is lerped from 5 s at calm to 0.1 s at full fear, and a faster clip is picked above
 * 0.2, 0.5 and 0.8.
 */
using UnityEngine;

public class PlayerSoundController : MonoBehaviour
{
    public AudioSource Ambience;
    public AudioSource Breath;

    AIManager ai;
    PlayerController pc;

    [Range(0, 1)]
    public float scared;

    float lastBreathTime;
    float currNextTime;

    float minNextTime = 0.1f;
    float maxNextTime = 5;

    float vol;
    // Use this for initialization
    void Start()
    {
        pc = FindObjectOfType<PlayerController>();

        vol = 0.3f;
        ai = Singleton<AIManager>.Instance;
        SFX.I.Play3DFrom(SFX.I.Ambience, Ambience, 0.1f);
    }

    // Update is called once per frame
    void Update()
    {
        if (pc.IsDead)
        {
            return;
        }
        if (ai.IsBlocked || ai.mag1 > 21)
        {
            scared *= 0.99f;
        }
        else
        {
            // Growth is multiplicative, so zero is nudged to 0.01 first. From there it reaches 1
            // in about 49 frames.
            if (scared == 0) scared = 0.01f;
            scared *= 1.1f;
        }
        scared = Mathf.Clamp01(scared);

        // For example, scared 0.5 gives 5 + (0.1 - 5) * 0.5 = 2.55 s between breaths.
        currNextTime = Mathf.Lerp(maxNextTime, minNextTime, scared);

        // A new breath waits for the current clip to finish and for the interval to pass.
        if (Breath.isPlaying) return;
        if (Time.time < lastBreathTime + currNextTime) return;

        if (scared > 0.8)
        {
            SFX.I.Play3DFrom(SFX.I.BreathFast3, Breath, vol);
        }
        else if (scared > 0.5)
        {
            SFX.I.Play3DFrom(SFX.I.BreathFast2, Breath, vol);
        }
        else if (scared > 0.2)
        {
            SFX.I.Play3DFrom(SFX.I.BreathFast1, Breath, vol);
        }
        else
        {
            SFX.I.Play3DFrom(SFX.I.BreathNormal, Breath, vol);
        }
        lastBreathTime = Time.time;
    }
}
