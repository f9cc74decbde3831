/*
 * Calls DeathManager's DeathByPendulum on every physics step that a Player-layer object stays in
 * contact.
 */
using UnityEngine;

public class EnvironmentItemPendulumHead : MonoBehaviour {

	void Start () {
	
	}
	
	private void OnCollisionStay(Collision collision) {
		
		if (collision.gameObject.layer == LayerMask.NameToLayer("Player")) {
			DeathManager.Instance.DeathByPendulum();
		}
	}
}
