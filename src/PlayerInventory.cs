/*
 * Keeps the player's collected items in a list and parents each to the normal or Cardboard
 * container. AddItem(EnvironmentItem) adopts an existing scene item, such as a picked-up key.
 * AddItem(type) clones the current theme's template for that type and hides it. ContainsItem tests
 * by reference, for door keys, or by type, for TREASURE.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInventory : MonoBehaviour
{
    /// <summary>
    /// Created in Awake, so items added before Awake would hit a null list.
    /// </summary>
    [System.NonSerialized] public List<EnvironmentItem> InventoryItems;
    [SerializeField] Transform m_InventoryItemsContainerNormal;
    [SerializeField] Transform m_InventoryItemsContainerVR;

    void Awake()
    {
        InventoryItems = new List<EnvironmentItem>();
    }

    public void AddItem(EnvironmentItem item)
    {
        InventoryItems.Add(item);
        item.transform.parent = Singleton<GameManager>.Instance.CardboardMode ? m_InventoryItemsContainerVR : m_InventoryItemsContainerNormal;
    }

    public void AddItem(EnvironmentEnums.eItemType itemType)
    {
        // The clone is parented straight into the chosen container.
        EnvironmentItem item = CloneTool.Clone(Singleton<EnvironmentGenerator>.Instance.EnvironmentItems.GetItemFor(itemType, Singleton<GameManager>.Instance.SelectedTheme), Singleton<GameManager>.Instance.CardboardMode ? m_InventoryItemsContainerVR : m_InventoryItemsContainerNormal);
        item.gameObject.SetActive(false);
        InventoryItems.Add(item);
    }

    public bool ContainsItem(EnvironmentItem item)
    {
        // Linear scan; an item added twice still returns true once.
        for(int i = 0; i < InventoryItems.Count; ++i)
        {
            if (InventoryItems[i] == item)
            {
                return true;
            }
        }

        return false;
    }


    public bool ContainsItem(EnvironmentEnums.eItemType itemType)
    {
        for(int i = 0; i < InventoryItems.Count; ++i)
        {
            if (InventoryItems[i].Type == itemType)
            {
                return true;
            }
        }

        return false;
    }
}
