/*
 * Turns each way the player can die, and the win, into blood or win effects, and does nothing once
 * the player is already dead.
 */
using UnityEngine;

public class DeathManager : Singleton<DeathManager> {

    [SerializeField]
    private PlayerController m_playerController;

    /// <summary>
    /// Blocks a second Win from rerunning the move, sound and effect.
    /// </summary>
    private bool HasWon;

    public void DeathBySpikes() {
        if(m_playerController.IsDead) {
            return;
        }

        FindObjectOfType<BlinkEffect>().Blood();
    }

    public void DeathByFireball() {
        if(m_playerController.IsDead) {
            return;
        }

        FindObjectOfType<BlinkEffect>().Blood();

        SFX.I.Play2DFrom(SFX.I.FireballHit, 1f);
    }

    public void DeathByTrapDoor(Transform target) {
        if(m_playerController.IsDead) {
            return;
        }

        // Drops the player to the trap door's target over one second with a bouncing ease.
        LeanTween.move(m_playerController.gameObject, target.position, 1f).setEase(LeanTweenType.easeOutBounce);

        FindObjectOfType<BlinkEffect>().Blood();
    }

    public void DeathByPendulum() {
        if(m_playerController.IsDead) {
            return;
        }

        FindObjectOfType<BlinkEffect>().Blood();
    }

    public void Win(Transform target) {
        if(m_playerController.IsDead) {
            return;
        }

        if(HasWon) {
            return;
        }

        Singleton<GameManager>.Instance.hasJustWon = true;

        HasWon = true;

        LeanTween.move(m_playerController.gameObject, target.position, 1f).setEase(LeanTweenType.easeInOutQuad);

        // One second, matching the length of the move above.
        Invoke("WinSound", 1f);

       

        FindObjectOfType<BlinkEffect>().Win();
    }

    private void WinSound() {
        Singleton<GameManager>.Instance.gameObject.GetComponent<AudioSource>().Play();
    }
}
