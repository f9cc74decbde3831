/*
 * Rotatable item with three chain objects. Start leaves only the second chain visible and disables
 * every BoxCollider in its children. Rattle shows the first and third chains, and DeRattle hides
 * them. A static field remembers the last rattled instance, so starting a new rattle first hides
 * the previous one's chains.
 */
using UnityEngine;

public class EnvironmentItemChains : EnvironmentItemRotatable {

	[SerializeField] private GameObject m_Chain01;
	[SerializeField] private GameObject m_Chain02;
	[SerializeField] private GameObject m_Chain03;

	/// <summary>
	/// Shared by all instances and set only by Rattle. It points at the item whose extra chains are
	/// currently shown.
	/// </summary>
	private static EnvironmentItemChains LastRattled;

	#region Initialization & Deinitialization
	
	protected override void Init () {
		
		base.Init();
		
		if (m_Chain01) {
			m_Chain01.SetActive(false);
		}
		
		if (m_Chain02) {
			m_Chain02.SetActive(false);
		}
		
		if (m_Chain03) {
			m_Chain03.SetActive(false);
		}
	}
	
	#endregion


	#region Monobehaviour
	
	void Start () {
	
		if (m_Chain01) {
			m_Chain01.SetActive(false);
		}
		
		if (m_Chain02) {
			m_Chain02.SetActive(true);
		}
		
		if (m_Chain03) {
			m_Chain03.SetActive(false);
		}
		
		BoxCollider[] cols = GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider col in cols) {
			col.enabled = false;
		}
	}
	
	#endregion


	#region Business Logic
	
	/// <summary>
	/// If this is already the last rattled item, it de-rattles itself and then shows its chains
	/// again, so the end state is the same.
	/// </summary>
	public void Rattle() {
		
		if (LastRattled != null) {
			LastRattled.DeRattle();
		}
		
		if (m_Chain01) {
			m_Chain01.SetActive(true);
		}
		
		if (m_Chain03) {
			m_Chain03.SetActive(true);
		}
		
		LastRattled = this;
	}
	
	public void DeRattle() {
		
		if (m_Chain01) {
			m_Chain01.SetActive(false);
		}
		
		if (m_Chain03) {
			m_Chain03.SetActive(false);
		}
	}
	
	#endregion
}
