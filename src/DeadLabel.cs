/*
 * Each time it is enabled, shows the label and hides the close button only while the player is
 * dead.
 */
using UnityEngine;

public class DeadLabel : MonoBehaviour
{
	public GameObject CloseButton;

	void OnEnable()
	{
		var pc = FindObjectOfType<PlayerController>();
		CloseButton.SetActive(!pc.IsDead);
		
		GetComponent<UILabel>().enabled = pc.IsDead;
	}
}
