/*
 * One entry in the picker: Setup fills its sprite, name and price from the item's map data, and
 * Select hands that type and price to UIEditorManager.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
	[SerializeField]
	private UISprite m_ItemSprite;
	[SerializeField]
	private UILabel m_ItemNameLabel;
	[SerializeField]
	private UISprite m_ItemPriceTagSprite;
	[SerializeField]
	private UILabel m_ItemPriceLabel;

	//the item type data
	private MapEnums.eItemType m_type;
	private string m_name;
	private float m_price;

	public void Setup(MapEnums.eItemType type)
	{
		m_type = type;

		//if it's nothing we want to null out
		if(type == MapEnums.eItemType.ITEM_NULL)
		{
			m_name = string.Empty;
			m_price = 0f;

			m_ItemSprite.spriteName = "rect_transparent";
			m_ItemPriceTagSprite.gameObject.SetActive(false);
		}
		else
		{
			m_name = Singleton<MapEditorManager>.Instance.MapItems.GetItemFor(type).Name;
			m_price = Singleton<MapEditorManager>.Instance.MapItems.GetItemFor(type).Price;

			m_ItemSprite.spriteName = Singleton<MapEditorManager>.Instance.MapItems.GetItemFor(type).SpriteName;
		}

		m_ItemNameLabel.text = m_name.ToString();
		m_ItemPriceLabel.text = m_price.ToString();
	}

	public void Select()
	{
		Singleton<UIEditorManager>.Instance.selectedItemPrice = m_price;
		Singleton<UIEditorManager>.Instance.SetActiveItem(m_type);
		// Interaction with the editor is turned back on after a 0.2 second delay rather than at
		// once.
		Singleton<UIEditorManager>.Instance.EnableEditorInteractionAfter(0.2f);
	}
}
