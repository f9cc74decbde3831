/*
 * Water item that shows frame edges and corners only on sides bordering a tile that holds a VOID
 * item. Start hides all eight pieces. Then, for each such neighbour, it shows that side's edge and
 * its two corners. A corner shared by two such sides is simply shown twice.
 */
using UnityEngine;

public class EnvironmentItemWater : EnvironmentItem {
	
	[SerializeField] private GameObject m_FrameBottom;
	[SerializeField] private GameObject m_FrameTop;
	[SerializeField] private GameObject m_FrameLeft;
	[SerializeField] private GameObject m_FrameRight;
	
	[SerializeField] private GameObject m_FrameCornerBottomLeft;
	[SerializeField] private GameObject m_FrameCornerBottomRight;
	[SerializeField] private GameObject m_FrameCornerTopLeft;
	[SerializeField] private GameObject m_FrameCornerTopRight;


	#region Initialization & Deinitialization
	
	protected override void Init() {
		
		base.Init();
	}
	
	#endregion
	
	

	void Start () {
	
		m_FrameTop.SetActive(false);
		m_FrameRight.SetActive(false);
		m_FrameBottom.SetActive(false);
		m_FrameLeft.SetActive(false);
		
		m_FrameCornerBottomLeft.SetActive(false);
		m_FrameCornerBottomRight.SetActive(false);
		m_FrameCornerTopLeft.SetActive(false);
		m_FrameCornerTopRight.SetActive(false);
		
		// Neighbour indices map to sides as 0 top, 1 right, 2 bottom and 3 left, matching the
		// pieces each one turns on. A null neighbour adds no frame. EnvironmentTileRef must be set
		// before Start, which EnvironmentTile.AddItem does right after cloning. Its coordinates
		// are truncated to ints here.
		var neighbours = Singleton<EnvironmentGenerator>.Instance.GetNeighbouringTiles((int)EnvironmentTileRef.x, (int)EnvironmentTileRef.y);
		
		if (neighbours[0] != null && neighbours[0].GetItemOfType(EnvironmentEnums.eItemType.VOID) != null) {
			m_FrameTop.SetActive(true);
			m_FrameCornerTopLeft.SetActive(true);
			m_FrameCornerTopRight.SetActive(true);
		}
		
		if (neighbours[1] != null && neighbours[1].GetItemOfType(EnvironmentEnums.eItemType.VOID) != null) {
			m_FrameRight.SetActive(true);
			m_FrameCornerBottomRight.SetActive(true);
			m_FrameCornerTopRight.SetActive(true);
		}
		
		if (neighbours[2] != null && neighbours[2].GetItemOfType(EnvironmentEnums.eItemType.VOID) != null) {
			m_FrameBottom.SetActive(true);
			m_FrameCornerBottomLeft.SetActive(true);
			m_FrameCornerBottomRight.SetActive(true);
		}
		
		if (neighbours[3] != null && neighbours[3].GetItemOfType(EnvironmentEnums.eItemType.VOID) != null) {
			m_FrameLeft.SetActive(true);
			m_FrameCornerBottomLeft.SetActive(true);
			m_FrameCornerTopLeft.SetActive(true);
		}
	}
}
