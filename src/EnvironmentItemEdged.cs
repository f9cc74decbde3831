/*
 * Rotatable item whose Init and rotation overrides only call the base versions, so it behaves
 * exactly like EnvironmentItemRotatable.
 */
using UnityEngine;

public class EnvironmentItemEdged : EnvironmentItemRotatable {

	#region Initialization & Deinitialization
	
	protected override void Init () {
		
		base.Init();
	}
	
	#endregion


	#region Business Logic
	
	public override float GetRotation() {
	
		return base.GetRotation();
	}
	
	public override void SetRotation(float value) {
	
		base.SetRotation(value);
	}

	#endregion
}
