/*
 * Builds and shows the editor's item picker. Populate clones one entry per placeable map item into
 * a table. Open and Close slide the panel with a position tween and toggle the back button.
 */
using UnityEngine;
using System.Collections.Generic;


public class Inventory : MonoBehaviour
{
	[System.NonSerialized]
	public List<InventoryItem> InventoryItems;

	[SerializeField]
	private InventoryItem m_InventoryItem_prefab;
	[SerializeField]
	private TweenPosition m_TweenPosition;

	//the table containing the items
	[SerializeField]
	private UITable m_ItemsTable;
	//the back button, for closing the window
	[SerializeField]
	private GameObject m_BackButton;


	bool isOpen;

	void Awake()
	{
		isOpen = false;
		m_BackButton.SetActive(false);
	}

	public void Populate()
	{
		InventoryItems = new List<InventoryItem>();

		for(int i=0;i<Singleton<MapEditorManager>.Instance.MapItems.mapItemsList.Length;i++)
		{
			MapEnums.eItemType type = Singleton<MapEditorManager>.Instance.MapItems.mapItemsList[i].type;

			//don't add permanent items as a placeable object
			if(Singleton<MapEditorManager>.Instance.MapItems.GetItemFor(type).isPermanent)
			{
				continue;
			}
			else if(Singleton<MapEditorManager>.Instance.MapItems.GetItemFor(type).dontIncludeInInventory)
			{
				continue;
			}

			InventoryItem item = CloneTool.Clone<InventoryItem> (m_InventoryItem_prefab, m_ItemsTable.transform);
			item.Setup(type);
			InventoryItems.Add(item);
		}

		

	}

	public void Open()
	{
		// The isOpen guard stops a repeated call from replaying the tween or toggling the back
		// button again.
		if(isOpen == true)
		{
			return;
		}

		isOpen = true;
		m_BackButton.SetActive(true);
		m_TweenPosition.enabled=true;
		m_TweenPosition.PlayForward();
	}

	public void Close()
	{
		if(isOpen == false)
		{
			return;
		}

		isOpen = false;
		m_BackButton.SetActive(false);
		m_TweenPosition.PlayReverse();
	}
}
