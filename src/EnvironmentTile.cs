/*
 * One grid cell. Awake clones the selected theme's floor item into the floor container. AddItem
 * clones item prefabs into the items container, records them and gives each the tile's reference.
 * After every add or remove, the floor's two 3D parts are shown or hidden according to the items'
 * removeFloor and removeBottomFloor flags. An add also moves the floor onto layer 0 if any item
 * asks to be left out of the AI nav mesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentTile : MonoBehaviour {
	
	[SerializeField] private GameObject m_FloorContainer;
	[SerializeField] private GameObject m_ItemsContainer;
	
	[System.NonSerialized] public Vector2 TileRef;
	
	[System.NonSerialized] public List<EnvironmentItem> EnvironmentItems;
	
	private EnvironmentItem m_Floor;
	
	#region Initialization & Deinitialization	
	
	private void Awake() {
		
		EnvironmentItems = new List<EnvironmentItem>();
		
		// The EnvironmentGenerator and GameManager instances must exist, with SelectedTheme set,
		// before this tile wakes.
		m_Floor = CloneTool.Clone<EnvironmentItem>(EnvironmentGenerator.Instance.EnvironmentItems.GetItemFor(EnvironmentEnums.eItemType.FLOOR, GameManager.Instance.SelectedTheme), m_FloorContainer.transform);
	}
	
	#endregion


	#region EnvironmentItem Interaction
	
	public EnvironmentItem AddItem(EnvironmentEnums.eItemType itemType) {
		
		EnvironmentItem item = CloneTool.Clone<EnvironmentItem>(EnvironmentGenerator.Instance.EnvironmentItems.GetItemFor(itemType, GameManager.Instance.SelectedTheme), m_ItemsContainer.transform);
		
		EnvironmentItems.Add(item);
		
		// TileRef must be set before AddItem, since it is copied into the item here.
		item.EnvironmentTileRef = TileRef;
		
		RemoveFloorIfNeeded();
		CheckIfNeedsExcludingFromAINavMesh();
		
		return item;
	}
	
	public EnvironmentItem GetFloor() {
		
		return m_Floor;
	}
	
	public EnvironmentItem GetItemOfType(EnvironmentEnums.eItemType itemType) {
		
		// Returns the first match in insertion order, or null when the tile is empty or the type
		// is NONE.
		if (EnvironmentItems.Count == 0 || itemType == EnvironmentEnums.eItemType.NONE) return null;
		
		for (int i = 0; i < EnvironmentItems.Count; i++) {
			
			if (EnvironmentItems[i].Type == itemType) {
				return EnvironmentItems[i];
			}
		}
		
		return null;
	}
	
	public List<EnvironmentItem> GetItemsOfType(EnvironmentEnums.eItemType itemType) {
		
		List<EnvironmentItem> items = new List<EnvironmentItem>();
		
		// Returns null, not an empty list, when the tile has no items or the type is NONE. It
		// returns an empty list when items exist but none match.
		if (EnvironmentItems.Count == 0 || itemType == EnvironmentEnums.eItemType.NONE) return null;
		
		for (int i = 0; i < EnvironmentItems.Count; i++) {
			
			if (EnvironmentItems[i].Type == itemType) {
				items.Add(EnvironmentItems[i]);
			}
		}
		
		return items;
	}
	
	public void RemoveItem(EnvironmentItem item, bool andDestroy = false) {
		
		if (item == null) return;
		
		// Removing an item the tile does not hold leaves the list unchanged but still refreshes
		// the floor.
		EnvironmentItems.Remove(item);
		RemoveFloorIfNeeded();
		
		if (andDestroy) {
			Destroy(item.gameObject);
		}
	}
	
	public void ClearItems(bool andRemoveFloor = false) {
		
		for (var i = EnvironmentItems.Count - 1; i >= 0; i--) {
			Destroy(EnvironmentItems[i].gameObject);
		}
		
		// Floor visibility is not recomputed here. It stays as it was unless andRemoveFloor hides
		// the main part.
		EnvironmentItems.Clear();
		
		if (andRemoveFloor) {
			m_Floor.Object3D.gameObject.SetActive(false);
		}
	}
	
	private void RemoveFloorIfNeeded() {
		
		if (EnvironmentItems.Count > 0 && doesAnyItemRemoveFloor()) {
			m_Floor.Object3D.gameObject.SetActive(false);
		} else {
			m_Floor.Object3D.gameObject.SetActive(true);
		}
		
		if (EnvironmentItems.Count > 0 && doesAnyItemRemoveBottomFloor()) {
			m_Floor.SecondaryObject3D.gameObject.SetActive(false);
		} else {
			m_Floor.SecondaryObject3D.gameObject.SetActive(true);
		}
	}
	
	private bool doesAnyItemRemoveFloor() {
		
		for (int i = 0; i < EnvironmentItems.Count; i++) {
			
			if (EnvironmentItems[i].removeFloor) {
				return true;
			}
		}
		
		return false;
	}
	
	private bool doesAnyItemRemoveBottomFloor() {
		
		for (int i = 0; i < EnvironmentItems.Count; i++) {
			
			if (EnvironmentItems[i].removeBottomFloor) {
				return true;
			}
		}
		
		return false;
	}
	
	private void CheckIfNeedsExcludingFromAINavMesh() {
		
		if (EnvironmentItems.Count > 0 && doesAnyItemExcludeAINavMesh()) {
			// Nothing here moves the floor back off layer 0, so removing the item later leaves the
			// floor on layer 0.
			Utils.SetLayerRecursively(m_Floor.gameObject, 0);
		}
	}
	
	private bool doesAnyItemExcludeAINavMesh() {
		
		for (int i = 0; i < EnvironmentItems.Count; i++) {
			
			if (EnvironmentItems[i].excludeFromAINavMesh) {
				return true;
			}
		}
		
		return false;
	}
	#endregion
}
