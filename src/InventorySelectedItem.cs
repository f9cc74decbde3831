/*
 * Shows the chosen item, filling sprite, name and price from map data for a type, or blanking them
 * for ITEM_NULL.
 */
using UnityEngine;

public class InventorySelectedItem : MonoBehaviour
{

	public UIButton Button;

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
			// The tag is switched on again here because ITEM_NULL hides it, so the same widget can
			// go from an empty selection back to a priced item.
			m_ItemPriceTagSprite.gameObject.SetActive(true);
		}
		
		m_ItemNameLabel.text = m_name;
		m_ItemPriceLabel.text = m_price.ToString();
	}
}
