/*
 * Calls DeathManager's DeathBySpikes on every physics step that a Player-layer object stays in
 * contact.
 */
using UnityEngine;

public class EnvironmentItemSpikesHead : MonoBehaviour {
	
	void Start () {
	
	}

	private void OnCollisionStay(Collision collision) {
	
		if (collision.gameObject.layer == LayerMask.NameToLayer("Player")) {
			DeathManager.Instance.DeathBySpikes();
		}
	}
}
