/*
 * Item turned only about its local y axis. SetRotation stores the angle and applies it as
 * localRotation, and GetRotation returns the stored value. Subclasses that override SetRotation
 * call the base version so the stored value and transform stay in step.
 */
using UnityEngine;

public class EnvironmentItemRotatable : EnvironmentItem {

	protected float m_rotationValue;
	protected Quaternion m_rotation;
	protected Vector3 m_rotationVector;


	#region Initialization & Deinitialization
	
	protected override void Init () {
		
		base.Init();
		
		m_rotationValue = 0;
		m_rotation = Quaternion.identity;
		m_rotationVector = Vector3.zero;
	}
	
	#endregion


	#region Business Logic
	
	public virtual float GetRotation() {
		
		return m_rotationValue;
	}
	
	public virtual void SetRotation(float value) {
		
		// Any value of 360 or more becomes 0, so 450 gives 0 rather than 90. Negative values pass
		// through unchanged.
		if (value >= 360) {
			value = 0;
		}
		
		m_rotationValue = value;
		
		m_rotationVector.y = value;
		m_rotation.eulerAngles = m_rotationVector;
		transform.localRotation = m_rotation;
	}

	#endregion
}
