/*
 * Base component for a placed map item. It holds the item's type, tile reference, floor-removal
 * and nav-mesh flags, 3D parts and dependency links. Awake runs the virtual Init, which subclasses
 * extend by calling base first. Init looks for an optional Animator, and PlayAnimation and
 * IsCurrentAnimation need it, since animator stays null when none was found.
 */
using UnityEngine;

public class EnvironmentItem : MonoBehaviour {

	[System.NonSerialized] public Vector2 EnvironmentTileRef;

	public EnvironmentEnums.eItemType Type;
	
	public bool removeFloor;
	public bool removeBottomFloor;
	
	public bool excludeFromAINavMesh;
	
	public EnvironmentItem3D Object3D;
	public EnvironmentItem3D SecondaryObject3D;
	public GameObject Trigger;

	[System.NonSerialized] public EnvironmentItem DependentParentEnvironmentItem;
	[System.NonSerialized] public EnvironmentItem DependentChildEnvironmentItem;
			
	[System.NonSerialized] public bool hasAnimation = false;
	private Animator animator;


	#region Initialization & Deinitialization
	
	void Awake() {
		Init();
	}
	
	protected virtual void Init() {
		
		if (GetComponent<Animator>()) {
			animator = GetComponent<Animator>();
			hasAnimation = true;
		}
		
	}
	
	#endregion


	#region Business Logic

	public void UpdateColourOfSecondaryObject(Color colour) {
	
		if (SecondaryObject3D == null)
			return;

		SecondaryObject3D.GetComponent<Renderer>().material.color = colour;
	}
	
	public virtual void Activate(bool isActive) {
	}

	/// <summary>
	/// Animator.CrossFade takes 0.5 as a normalized transition, so the blend lasts half the target
	/// state's length.
	/// </summary>
	public void PlayAnimation(string animationName) {
	
		animator.CrossFade(animationName, 0.5f);
	}
	
	public bool IsCurrentAnimation(string animationName) {
	
		return animator.GetCurrentAnimatorStateInfo(0).IsName(animationName);
	}
	
	/// <summary>
	/// Sends 2 when blocked and 1 when not, over a box of AIManager.BoundsSize centred on this
	/// item.
	/// </summary>
	public void SetAIBlocked(bool isBlocked) {

		Bounds bounds = new Bounds(transform.position, AIManager.Instance.BoundsSize);
		AIManager.Instance.UpdateGraphs(isBlocked ? 2 : 1, bounds);
	}
	
	#endregion
}
