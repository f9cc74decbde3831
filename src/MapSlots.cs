/*
 * Creates one slot button per configured slot and shows or hides the panel by toggling its
 * GameObject. Opening refreshes every slot first, so the LOAD-mode enabled state matches the
 * current saves.
 */
using System.Collections.Generic;

using UnityEngine;

public class MapSlots : MonoBehaviour
{
    [SerializeField]
    private MapSlotItem m_MapSlotItem_prefab;
    [SerializeField]
    private UITable m_ItemsTable;

    [System.NonSerialized]
    public List<MapSlotItem> MapSlotItems;

    private bool isOpen;

    private void Awake()
    {
        // Starts as open so that Close gets past its guard and hides the panel at startup.
        isOpen = true;
        Close();
    }

    public void Populate()
    {
        MapSlotItems = new List<MapSlotItem>();

        MapSlotItem slotItem;
        // Slots are numbered from 1, giving keys such as "mapData_slot_1"; a slot count of 0
        // leaves the list empty.
        for (int index = 1; index <= Singleton<GameManager>.Instance.MapDataSlotsNumber; index++)
        {
            slotItem = m_MapSlotItem_prefab.Clone(m_ItemsTable.transform);
            slotItem.Setup(index);
            MapSlotItems.Add(slotItem);
        }
    }

    void Refresh()
    {
        for (int t = 0; t < MapSlotItems.Count; t++)
        {
            MapSlotItems[t].Refresh();
        }
    }

    public void Open()
    {
        if(isOpen) { return; }

        // Needs Populate to have run first; otherwise MapSlotItems is null.
        Refresh();

        isOpen = true;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        // Open and Close return early when already in the requested state, so repeated calls do
        // nothing.
        if(!isOpen) { return; }

        isOpen = false;
        gameObject.SetActive(false);
    }
}
