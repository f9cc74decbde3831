/*
 * Item that renames its object "Boss" during Init and detaches from its parent on Start. It
 * exposes its serialized AIPath and lets callers set that path's target.
 */
using UnityEngine;

public class EnvironmentItemBoss : EnvironmentItem {
	
	[SerializeField] private AIPath m_AIPath;

	#region Initialization & Deinitialization
	
	protected override void Init () {
		
		base.Init();
		
		name = "Boss";
	}
	
	#endregion


	#region Business Logic
	
	public AIPath GetAIPath() {
		
		return m_AIPath;
	}
	
	public void SetAITarget(Transform target) {
		
		m_AIPath.target = target;
	}

	#endregion

	void Start () {
		
		this.transform.parent = null;
	}
}
