/*
 * On start, passes Level and Seconds to GameManager.GotoScene.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour {
    public float Seconds = 3f;
    public int Level = 6;

    void Start()
    {
        Singleton<GameManager>.Instance.GotoScene(Level, Seconds);
    }
}
