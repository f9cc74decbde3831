/*
 * Trap item whose spikes slide between a computed top position and their placed starting position.
 * Init places the hole and the spikes using the generator's ceiling height and tile sizes and
 * picks random intervals. Only when m_Timed is set does it start a loop in which inv_Activate and
 * inv_Deactivate lower and raise the spikes, play sounds and schedule each other. Update eases the
 * spikes toward the current goal, and IsActive reports whether they are meant to be down.
 */
using UnityEngine;

public class EnvironmentItemSpikes : EnvironmentItem {
	
	[SerializeField] private GameObject m_Hole;
	[SerializeField] private GameObject m_Spikes;
	[SerializeField] private bool m_Timed;
	
	private bool isActivated;
	private float fallFrequency = 5.0f;
	private float waitFrequency = 5.0f;
	private Vector3 topPosition;
	private Vector3 bottomPosition;
	private AudioSource sfx;


	#region Initialization & Deinitialization
	
	protected override void Init() {
		
		base.Init();
		
		isActivated = false;
		
		// Reposition the hole in relation to the floor level
		Vector3 pos = m_Hole.transform.localPosition;
		pos.y = Singleton<EnvironmentGenerator>.Instance.CeilingHeight / Singleton<EnvironmentGenerator>.Instance.TileSize;
		m_Hole.transform.localPosition = pos;
		
		// Calculate spike fall posistions
		topPosition = bottomPosition = m_Spikes.transform.localPosition;
		// bottomPosition keeps the placed position, and only topPosition's y changes. For example,
		// CeilingHeight 6, TileSize 2 and OriginalTileSize 1 give 6/2 - 1 + 0.1 = 2.1. The spikes
		// then start at the top.
		topPosition.y = Singleton<EnvironmentGenerator>.Instance.CeilingHeight / Singleton<EnvironmentGenerator>.Instance.TileSize - Singleton<EnvironmentGenerator>.Instance.OriginalTileSize + 0.1f;
		m_Spikes.transform.localPosition = topPosition;
		
		fallFrequency = Random.Range(Singleton<GameBalancing>.Instance.SpikesFallFrequencyMin, Singleton<GameBalancing>.Instance.SpikesFallFrequencyMax);
		waitFrequency = Random.Range(Singleton<GameBalancing>.Instance.SpikesWaitMin, Singleton<GameBalancing>.Instance.SpikesWaitMax);
		
		// Untimed spikes get no AudioSource and stay up unless Activate is called.
		if (m_Timed) {
			
			sfx = gameObject.AddComponent<AudioSource>();
			sfx.spread = 360;
			sfx.maxDistance = 1;
			
			CancelInvoke("inv_Activate");
			CancelInvoke("inv_Deactivate");
			Invoke("inv_Activate", fallFrequency);
		}
	}
	
	#endregion


	#region Business Logic
	
	/// <summary>
	/// The spikes stay down for the wait interval and up for the fall interval. The sound index is
	/// 0 on the drop and 1 on the rise.
	/// </summary>
	private void inv_Activate() {
		
		Activate(true);
		SFX.I.Play3DFromIndex(SFX.I.TrapSpikes, sfx, 0);
		Invoke("inv_Deactivate", waitFrequency);
	}
	
	private void inv_Deactivate() {
		
		Activate(false);
		SFX.I.Play3DFromIndex(SFX.I.TrapSpikes, sfx, 1);
		Invoke("inv_Activate", fallFrequency);
	}
	
	public bool IsActive() {
	
		return isActivated;
	}
	
	public override void Activate(bool isActive) {
		
		isActivated = isActive;
	}
	
	#endregion
	
	void Update () {

		// Moves at SpikesMoveDownSpeed while active and at SpikesMoveUpSpeed otherwise. Each frame
		// covers deltaTime times that speed of the remaining distance, clamped to the whole
		// distance.
		m_Spikes.transform.localPosition = Vector3.Lerp( m_Spikes.transform.localPosition, 
														 (isActivated) ? bottomPosition : topPosition,
														 Time.deltaTime * ((isActivated)? Singleton<GameBalancing>.Instance.SpikesMoveDownSpeed : Singleton<GameBalancing>.Instance.SpikesMoveUpSpeed) );
	}
}
