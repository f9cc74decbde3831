using UnityEngine;

/// <summary>
/// Shows or hides this object on enable by the player's dead state; RemoveWhenDead picks which
/// state keeps it visible.
/// </summary>
public class DeadRemover : MonoBehaviour {
    public bool RemoveWhenDead = true;

    private void OnEnable() {
        PlayerController m_PlayerController = FindObjectOfType<PlayerController>();

        if(RemoveWhenDead) {
            this.gameObject.SetActive(!m_PlayerController.IsDead);
        } else {
            this.gameObject.SetActive(m_PlayerController.IsDead);
        }
    }
}
