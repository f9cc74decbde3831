/*
 * Projectile that moves along its local right axis each frame at ProjectileSpeed and plays a
 * looping sound. It destroys itself on any collision or after 20 seconds. Hitting a Player-layer
 * object also calls DeathByFireball before it is destroyed.
 */
using UnityEngine;

public class EnvironmentItemProjectileSphere : MonoBehaviour {
	
	private AudioSource sfx;

	void Start () {
		
		Invoke("inv_DestroyAfter", 20.0f);
		
		sfx = gameObject.AddComponent<AudioSource>();
        sfx.loop = true;
		SFX.I.Play3DFrom(SFX.I.Fireball, sfx);
	}

	void Update () {
		
		transform.position += Time.deltaTime * Singleton<GameBalancing>.Instance.ProjectileSpeed * transform.right;
	}
	
	private void OnCollisionEnter(Collision collision) {
		
		if (collision.gameObject.layer == LayerMask.NameToLayer("Player")) {
			DeathManager.Instance.DeathByFireball();
		}

		Destroy(gameObject);
	}
	
	
	private void inv_DestroyAfter() {
		
		Destroy(gameObject);
	}
}
