/*
 * Destroys its GameObject time seconds after Start, counted in scaled time.
 */
using UnityEngine;

public class AutoDestroyAfter : MonoBehaviour {

	public float time = 4f;
	void Start() {
		Invoke("doDestroy", time);
	}

	void doDestroy() {
		Destroy(gameObject);
	}

}
