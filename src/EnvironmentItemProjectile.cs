/*
 * Rotatable turret that clones a projectile prefab under its turret transform on a repeating
 * timer. The timer's interval is picked at random once in Init from GameBalancing's range.
 * Rotating it first destroys every object currently parented to the turret, so live projectiles
 * never fly off at the old angle.
 */
using UnityEngine;

public class EnvironmentItemProjectile : EnvironmentItemRotatable {
	
	[SerializeField] private GameObject m_Turret;
	[SerializeField] private EnvironmentItemProjectileSphere m_Projectile_prefab;
	
	private float fireFrequency = 2f;


	#region Initialization & Deinitialization
	
	protected override void Init() {
		
		base.Init();
		
		fireFrequency = Random.Range(Singleton<GameBalancing>.Instance.ProjectileFrequencyMin, Singleton<GameBalancing>.Instance.ProjectileFrequencyMax);
		
		CancelInvoke("inv_FireProjectile");
		// The first shot comes after one interval and then one per interval. Cancelling first
		// leaves a single repeat if Init runs again.
		InvokeRepeating("inv_FireProjectile", fireFrequency, fireFrequency);
	}
	
	#endregion


	#region Business Logic
	
	public override float GetRotation() {
	
		return base.GetRotation();
	}
	
	public override void SetRotation(float value) {
	
		ClearProjectiles();
		base.SetRotation(value);
	}
		
	
	private void inv_FireProjectile() {
		
		CloneTool.Clone(m_Projectile_prefab, m_Turret.transform);
	}
	
	private void ClearProjectiles() {
		
		foreach (Transform child in m_Turret.transform) {
			Destroy(child.gameObject);
		}
	}
	
	#endregion
}
