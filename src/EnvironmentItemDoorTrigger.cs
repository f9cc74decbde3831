/*
 * Trigger zone that plays the linked door item's "Open" animation when an object on the Boss layer
 * enters, and its "Close" animation when one leaves. Opening also moves the door and all its
 * children onto the Boss layer and plays a door sound. The sound comes from an AudioSource added
 * in Start.
 */
using UnityEngine;

public class EnvironmentItemDoorTrigger : MonoBehaviour {
	
	[SerializeField] private EnvironmentItem m_doorItem;
	private AudioSource sfx;


	void Start() {
		sfx = gameObject.AddComponent<AudioSource>();
	}
	
	public void OpenDoor() {
		Utils.SetLayerRecursively(m_doorItem.gameObject, LayerMask.NameToLayer("Boss"));
		m_doorItem.PlayAnimation("Open");
		SFX.I.Play3DFrom(SFX.I.DoorOpenNoKey, sfx);
	}
	
	private void OnTriggerEnter(Collider other) {
	
		if (other.gameObject.layer == LayerMask.NameToLayer("Boss")) {
			OpenDoor();
		}
	}
	
	
	private void OnTriggerExit(Collider other) {
		
		if (other.gameObject.layer == LayerMask.NameToLayer("Boss")) {
			
			m_doorItem.PlayAnimation("Close");
		}
	}
}
