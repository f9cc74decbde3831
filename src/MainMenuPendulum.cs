using UnityEngine;

public class MainMenuPendulum : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // There is about a 1% chance each frame, so at 60 fps it plays roughly every 1.7 seconds.
        if (Random.value > 0.99f)
            GetComponent<AudioSource>().Play();
	}
}
