/*
 * Keeps this object on the player's position each frame, passes CoveringParticle to the player's
 * BlinkEffect at start, and deactivates itself once the player is dead.
 */
using UnityEngine;

public class PlayerBlocker : MonoBehaviour {

	public ParticleEmitter CoveringParticle;

	PlayerController playerController;

	
	// Use this for initialization
	void Start () {
		playerController = FindObjectOfType<PlayerController>();
		playerController.GetComponentInChildren<BlinkEffect>().SetParticle(CoveringParticle);
	}
	
	// Update is called once per frame
	void Update () {
		if(playerController.IsDead && gameObject.activeSelf){
			gameObject.SetActive(false);
		}
		transform.position = playerController.transform.position;
	}

}
