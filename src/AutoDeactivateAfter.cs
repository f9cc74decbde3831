/*
 * Hides its GameObject a fixed number of real-time seconds after it becomes active, then rearms so
 * the next activation starts a fresh countdown.
 */
using UnityEngine;
using System.Collections;

public class AutoDeactivateAfter : MonoBehaviour {

	public float time = 4f;
	bool hasInitialised;
	void Start() {
		hasInitialised = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.activeSelf && !hasInitialised)
		{
			hasInitialised = true;
			StartCoroutine(doDeactivate());
		}
	}
	
	IEnumerator doDeactivate() {
		// Real time since startup ignores Time.timeScale, so the countdown still runs while the
		// game is paused by a zero time scale.
		float deactivateAt = Time.realtimeSinceStartup +time ;
		while (Time.realtimeSinceStartup < deactivateAt) {
			yield return 0;
		}
		gameObject.SetActive(false);
		hasInitialised = false;
	}
}
