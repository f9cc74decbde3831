/*
 * Each time it is enabled, it shows this object only while the player is alive, or only while dead
 * when RemoveWhenDead is off.
 */
using UnityEngine;

public class DeadRemover : MonoBehaviour {
    public bool RemoveWhenDead = true;

    private void OnEnable() {
        PlayerController playerController = FindObjectOfType<PlayerController>();

        if(RemoveWhenDead) {
            this.gameObject.SetActive(!playerController.IsDead);
        } else {
            this.gameObject.SetActive(playerController.IsDead);
        }
    }
}
