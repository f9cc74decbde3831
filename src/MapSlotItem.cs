/*
 * Drives one button in the slot list, labelled with its slot number. In LOAD mode the button is
 * disabled when that slot has no saved map string. Selecting stores the slot index on GameManager,
 * runs the load or save for the current mode, then hides the slot list.
 */
using UnityEngine;

public class MapSlotItem : MonoBehaviour
{
    [SerializeField]
    private UIButton m_ItemButton;
    [SerializeField]
    private UILabel m_ItemLabel;

    private int m_index;

    public void Setup(int index)
    {
        m_index = index;
        m_ItemLabel.text = index.ToString();
        Refresh();
    }

    public void Refresh()
    {
        m_ItemButton.isEnabled = true;

        if(Singleton<UIEditorManager>.Instance.mapSlotsEditMode == UIEditorManager.eMapSlotsEditMode.LOAD)
        {
            // Same "mapData_slot_" key that MapSerialisation writes; an unsaved slot reads back as
            // empty.
            if (PlayerPrefs.GetString("mapData_slot_" + m_index.ToString()) == string.Empty)
            {
                m_ItemButton.isEnabled = false;
            }
        }
    }

    public void Select()
    {
        // Set before the load or save call, because MapSerialisation builds its PlayerPrefs key
        // from MapDataSlotIndex.
        Singleton<GameManager>.Instance.MapDataSlotIndex = m_index;

        switch (Singleton<UIEditorManager>.Instance.mapSlotsEditMode)
        {
            case UIEditorManager.eMapSlotsEditMode.LOAD: Singleton<UIEditorManager>.Instance.LoadCurrentMap(); break;
            // Modes other than LOAD and SAVE do nothing here, yet the slot list is still hidden.
            case UIEditorManager.eMapSlotsEditMode.SAVE: Singleton<UIEditorManager>.Instance.SaveCurrentMap(); break;
        }

        Singleton<UIEditorManager>.Instance.HideMapSlots();
    }
}
