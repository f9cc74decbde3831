/*
 * Singleton that connects the editor's buttons and popups to the map editor, camera, currency and
 * game managers. Opening a panel or popup sets MapEditorManager.InteractionDisabled and usually
 * resets selections. Closing one re-enables interaction after a short Invoke delay, and
 * ShowInfoPopup and ShowMapSlots cancel any pending re-enable so a panel just closed cannot unlock
 * the editor beneath them. The info popup's Yes and No handlers act on the stored messageType,
 * then reset it to NONE. Each LateUpdate records whether a watched button is held and locks
 * editing while the current map is shared.
 */
using UnityEngine;
using System;

public class UIEditorManager : Singleton<UIEditorManager>
{
    public enum eMapSlotsEditMode
    { 
        LOAD,
        SAVE
    };

    [SerializeField]
    private Inventory InventoryPanel;
    [SerializeField]
    private InventorySelectedItem SelectedItem;
    [SerializeField]
    private UIButton CameraButton;
    [SerializeField]
    private UIButton MoveButton;
    [SerializeField]
    private UIButton RotateButton;
    [SerializeField]
    private UIButton DeleteButton;
    [SerializeField]
    private UIButton MenuButton;
    [SerializeField]
    private UIButton SettingsButton;
    [SerializeField]
    private UIButton BossButton;
    [SerializeField]
    private UIButton PlayMapButton;
    [SerializeField]
    private UIButton ClearButton;
    [SerializeField]
    private UILabel MessageLabel;
    [SerializeField]
    private EditorMenu m_EditorMenu;
    [SerializeField]
    private SettingsMenu m_SettingsMenu;
    [SerializeField]
    private InfoPopup m_InfoPopup;
    [SerializeField]
    private ShopPopup m_shopPopup;
    [SerializeField]
    private BossPropertiesPopup m_bossPropertiesPopup;
    [SerializeField]
    private PlayModeSelection m_playModeSelection;
    [SerializeField]
    private MapSlots m_MapSlots;
    [SerializeField]
    private UILabel CoinsLabel;

    /// <summary>
    /// Set by ShowInfoPopup and read by the Yes and No handlers to decide what the answer does.
    /// </summary>
    [NonSerialized]
    public MapEnums.eMessageType messageType;
    /// <summary>
    /// True while any of the watched editor buttons is held; refreshed once per frame in
    /// LateUpdate.
    /// </summary>
    [NonSerialized]
    public bool UIButtonIsPressed;
    [NonSerialized]
    public MapEnums.eItemType selectedItemType;
    [NonSerialized]
    public float selectedItemPrice;
    [NonSerialized]
    public eMapSlotsEditMode mapSlotsEditMode;

    // Use this for initialization
    void Awake () 
    {
        // Message and item type are reset before the inventory is populated. SetActiveItem with
        // NONE then shows the prompt label and disables the clear button.
        Singleton<UIEditorManager>.Instance.messageType = MapEnums.eMessageType.NONE;
        Singleton<UIEditorManager>.Instance.selectedItemType = MapEnums.eItemType.NONE;
        InventoryPanel.Populate();
        SetActiveItem(MapEnums.eItemType.NONE);
    }
    void Start()
    {
        m_MapSlots.Populate();
    }

    void LateUpdate () 
    {
        // Checked every frame, so the buttons stay disabled for as long as the map is shared.
        if (Singleton<MapEditorManager>.Instance.IsMapShared()) {
            DisableEditMode();
        }

        // Only these buttons count: any of them held sets the flag, otherwise it is cleared.
        if (SelectedItem.Button.isPressed || CameraButton.isPressed ||
            MoveButton.isPressed || RotateButton.isPressed || DeleteButton.isPressed ||
            MenuButton.isPressed || ClearButton.isPressed || SettingsButton.isPressed ||
            BossButton.isPressed || PlayMapButton.isPressed)
        {
            Singleton<UIEditorManager>.Instance.UIButtonIsPressed = true;
        }
        else
        {
            Singleton<UIEditorManager>.Instance.UIButtonIsPressed = false;
        }
    }

    public void UpdateButtonsVisibility(bool showDelete, bool showRotate, bool showMove)
    {
        DeleteButton.isEnabled  = showDelete;
        RotateButton.isEnabled  = showRotate;
        MoveButton.isEnabled    = showMove;
    }

    public void SetActiveItem(MapEnums.eItemType type)
    {
        Singleton<UIEditorManager>.Instance.selectedItemType = type;
        SelectedItem.Setup(type);
        InventoryPanel.Close();
        SetInfo(type);
        EnableClearButton(type != MapEnums.eItemType.NONE);
    }

    public void SetInfo(MapEnums.eItemType type)
    {
        // NONE shows a prompt. Any other type shows the description of the item returned by
        // MapItems.GetItemFor.
        MessageLabel.text = (type == MapEnums.eItemType.NONE) ? "Select an item" : Singleton<MapEditorManager>.Instance.MapItems.GetItemFor(type).Description;
    }

    public void EnableClearButton(bool isEnabled)
    {
        ClearButton.isEnabled = isEnabled;
    }

    public void EnableEditorInteractionAfter(float after = 0.2f)
    {
        // Cancelling first leaves at most one pending re-enable, timed from the most recent call.
        CancelInvoke("inv_EnableEditorInteraction");
        Invoke("inv_EnableEditorInteraction", after);
    }

    void inv_EnableEditorInteraction()
    {
        Singleton<MapEditorManager>.Instance.InteractionDisabled = false;
    }

    public void RefreshAvailableCoins()
    {
        // Shows the currency manager's current coin count; call this again after coins change.
        CoinsLabel.text = Singleton<CurrencyEditorManager>.Instance.CoinsAvailable.ToString();
    }

    public void InventorySelected()
    {
        // Interaction is locked and selections cleared before the inventory opens; HideInventory
        // releases the lock after the delay.
        Singleton<MapEditorManager>.Instance.InteractionDisabled = true;
        Singleton<MapEditorManager>.Instance.ResetSelections();
        InventoryPanel.Open();
    }

    public void HideInventory()
    {
        InventoryPanel.Close();
        EnableEditorInteractionAfter();
    }

    public void ClearSelected()
    {
        Singleton<MapEditorManager>.Instance.ResetSelections();
        Singleton<UIEditorManager>.Instance.SetActiveItem(MapEnums.eItemType.NONE);
    }

	public void RotateSelected ()
	{
        // Each editor action plays its sound before forwarding the request.
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);
		Singleton<MapEditorManager>.Instance.RotateSelected();
	}

	public void MoveSelected()
	{
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);
		Singleton<MapEditorManager>.Instance.MoveSelected();
	}

	public void DeleteSelected()
	{
        SFX.I.Play2DFrom(SFX.I.EditorDeleteBlock, 1.0f);
		Singleton<MapEditorManager>.Instance.DeleteSelected();
	}

	public void SwitchCameraView()
	{
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);
		Singleton<CameraEditorManager>.Instance.SwitchCameraView();
	}

	public void ShowEditorMenu()
	{
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);
		InventoryPanel.Close();
		Singleton<MapEditorManager>.Instance.InteractionDisabled = true;
        Singleton<MapEditorManager>.Instance.ResetSelections();
		m_EditorMenu.Open();
	}

	public void HideEditorMenu()
	{
		m_EditorMenu.Close();
        EnableEditorInteractionAfter();
	}

    public void NewMapSelected()
    {
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);
        m_EditorMenu.ShowNewMapMenu();
    }

    public void LoadCurrentMap()
    {
        Singleton<MapEditorManager>.Instance.LoadCurrentMap();
        // Loading or saving through the menu closes it and then resets the active item to NONE.
        HideEditorMenu();
        Singleton<UIEditorManager>.Instance.SetActiveItem(MapEnums.eItemType.NONE);
    }

    public void SaveCurrentMap()
    {
        Singleton<MapEditorManager>.Instance.SaveCurrentMap();
        HideEditorMenu();
        Singleton<UIEditorManager>.Instance.SetActiveItem(MapEnums.eItemType.NONE);
    }

	public void LoadMapSelected()
	{
        // The current map is saved before the slot list opens in LOAD mode.
        SaveCurrentMap();
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);
        mapSlotsEditMode = eMapSlotsEditMode.LOAD;
        ShowMapSlots();
	}

	public void SaveMapSelected()
	{
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);
        mapSlotsEditMode = eMapSlotsEditMode.SAVE;
        SaveCurrentMap();
	}                             	

	public void ExitSelected()
	{  
        // The map is saved before the editor is exited.
        SaveCurrentMap();
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);
        Singleton<MapEditorManager>.Instance.ExitEditor();
	}

	public void NewMapGrid10x10Selected()
	{
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);
		// The 10 by 10 size has no coin check, unlike the larger sizes.
		Singleton<MapEditorManager>.Instance.ClearMap( MapEnums.eGridSize.TEN );
        HideEditorMenu();
        Singleton<UIEditorManager>.Instance.SetActiveItem(MapEnums.eItemType.NONE);
	}

	public void NewMapGrid20x20Selected()
	{
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);              
        // The price is cast to int before the check, so a price of 49.9 is tested as 49. On
        // success the map is cleared to 20 by 20 and the menu closes; otherwise the editor menu
        // stays open while the coins popup shows.
        if (Singleton<CurrencyEditorManager>.Instance.AreThereEnoughCoinsFor((int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_20x20)))   //COINS
        {
            Singleton<MapEditorManager>.Instance.ClearMap( MapEnums.eGridSize.TWENTY );
            HideEditorMenu();
            Singleton<UIEditorManager>.Instance.SetActiveItem(MapEnums.eItemType.NONE);
        }
        else
        {
            string msg = "There are insufficient coins to extend the grid." +
                         "\n\nWould you like to buy some more coins?";
            Singleton<UIEditorManager>.Instance.ShowInfoPopup(msg, MapEnums.eMessageType.NOT_ENOUGH_COINS);
        }
	}

    public void ExtendMapGrid20x20Selected()
    {
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);              
        // Hiding the settings menu schedules a re-enable, but the coins popup's ShowInfoPopup
        // cancels it, so interaction stays locked while that popup is open.
        HideSettingsMenu();
        if (Singleton<CurrencyEditorManager>.Instance.AreThereEnoughCoinsFor((int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_20x20)))   //COINS
        {
            Singleton<MapEditorManager>.Instance.ExtendMap( MapEnums.eGridSize.TWENTY );
        }
        else
        {
            string msg = "There are insufficient coins to extend the grid." +
                         "\n\nWould you like to buy some more coins?";
            Singleton<UIEditorManager>.Instance.ShowInfoPopup(msg, MapEnums.eMessageType.NOT_ENOUGH_COINS);
        }
        // The active item is reset whether or not the extension went ahead.
        Singleton<UIEditorManager>.Instance.SetActiveItem(MapEnums.eItemType.NONE);
    }

	public void NewMapGrid30x30Selected()
	{
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);
        // The editor menu closes before the coin check, whichever way the check goes.
        HideEditorMenu();
        if (Singleton<CurrencyEditorManager>.Instance.AreThereEnoughCoinsFor((int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_30x30)))   //COINS
        {
            Singleton<MapEditorManager>.Instance.ClearMap( MapEnums.eGridSize.THIRTY );
        }
        else
        {
            string msg = "There are insufficient coins to extend the grid." +
                         "\n\nWould you like to buy some more coins?";
            Singleton<UIEditorManager>.Instance.ShowInfoPopup(msg, MapEnums.eMessageType.NOT_ENOUGH_COINS);
        }
        Singleton<UIEditorManager>.Instance.SetActiveItem(MapEnums.eItemType.NONE);
	}

    public void ExtendMapGrid30x30Selected()
    {
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);              
        HideSettingsMenu();
        if (Singleton<CurrencyEditorManager>.Instance.AreThereEnoughCoinsFor((int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_30x30)))   //COINS
        {
            Singleton<MapEditorManager>.Instance.ExtendMap( MapEnums.eGridSize.THIRTY );
        }
        else
        {
            string msg = "There are insufficient coins to extend the grid." +
                         "\n\nWould you like to buy some more coins?";
            Singleton<UIEditorManager>.Instance.ShowInfoPopup(msg, MapEnums.eMessageType.NOT_ENOUGH_COINS);
        }
        Singleton<UIEditorManager>.Instance.SetActiveItem(MapEnums.eItemType.NONE);
    }

    public void ShowShopPopup()
    {
        Singleton<MapEditorManager>.Instance.InteractionDisabled = true;
        // The shop only locks interaction; CloseShopPopup releases it after the delay.
        m_shopPopup.Open();
    }

    public void CloseShopPopup()
    {
        m_shopPopup.Close();
        EnableEditorInteractionAfter();
    }

    public void ShowSharingConfirm()
    {
        // Only a map whose properties report Completed equal to 1 moves on to share confirmation;
        // otherwise the player is offered a chance to play it first.
        if(Singleton<MapEditorManager>.Instance.MapSerialise.GetMapProperties().Completed == 1)
        {
            ShowInfoPopup("Sharing this map will make it public. You will no longer be able to make changes to this map.", MapEnums.eMessageType.CONFIRM_SHARE);
        }
        else
        {
            ShowInfoPopup("In order to share this map, you must first play and complete it!  Play now?", MapEnums.eMessageType.MUST_COMPLETE);
        }
    }

	public void ShowInfoPopup(string text, MapEnums.eMessageType type)
	{       
        // The type is stored before the popup opens, so the Yes and No handlers know what was
        // asked.
        UIEditorManager.Instance.messageType = type;
        CancelInvoke("inv_EnableEditorInteraction");
		Singleton<MapEditorManager>.Instance.InteractionDisabled = true;
		m_InfoPopup.Open(text);
	}

	public void InfoPopupYesSelected()
	{
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);       

        switch (Singleton<UIEditorManager>.Instance.messageType)
        {
            case MapEnums.eMessageType.DELETE_DEPENDANCY:
                {
                    // The flag is set before DeleteSelected is called again, so that call sees the
                    // confirmation.
                    Singleton<MapEditorManager>.Instance.DependantPairDeletionConfirmed = true;
                    Singleton<MapEditorManager>.Instance.DeleteSelected();
                    EnableEditorInteractionAfter();
                    break;
                }
            case MapEnums.eMessageType.NOT_ENOUGH_COINS:
                {                                    
                    // Both the coin message and the upgrade message open the shop and close the
                    // boss properties popup.
                    ShowShopPopup();
                    m_bossPropertiesPopup.Close();
                    break;
                }
            case MapEnums.eMessageType.BOSS_UPGRADE_REQUIRED:
                {                                    
                    ShowShopPopup();
                    m_bossPropertiesPopup.Close();
                    break;
                }
            case MapEnums.eMessageType.CONFIRM_SHARE:
                {
                    // Sharing is started on the scene's ShareScoreController before the map is
                    // saved.
                    FindObjectOfType<ShareScoreController>().InitShare();
                    SaveCurrentMap();
                    break;
                }
            case MapEnums.eMessageType.MUST_COMPLETE:
                {
                    ShowPlayModeSelection();
                    break;
                }
        }

        // Every answer clears the message type and closes the popup, including types with no case
        // above.
        Singleton<UIEditorManager>.Instance.messageType = MapEnums.eMessageType.NONE;
        m_InfoPopup.Close();
	}

	public void InfoPopupNoSelected()
	{        
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);

        switch (Singleton<UIEditorManager>.Instance.messageType)
        {
            case MapEnums.eMessageType.DELETE_DEPENDANCY:
                {
                    // Declining a dependent deletion drops the selection and unlocks the editor
                    // after the delay.
                    Singleton<MapEditorManager>.Instance.ResetSelections();
                    EnableEditorInteractionAfter();
                    break;
                }
            case MapEnums.eMessageType.NOT_ENOUGH_COINS:
                {
                    EnableEditorInteractionAfter();
                    break;
                }
            // Declining an upgrade leaves interaction locked. Types without a case do nothing
            // beyond the reset below.
            case MapEnums.eMessageType.BOSS_UPGRADE_REQUIRED:
                {
                    break;
                }

        }

        Singleton<UIEditorManager>.Instance.messageType = MapEnums.eMessageType.NONE;
        m_InfoPopup.Close();
	}

	public void ShowSettingsMenu()
	{
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);
		InventoryPanel.Close();
		Singleton<MapEditorManager>.Instance.InteractionDisabled = true;
        Singleton<MapEditorManager>.Instance.ResetSelections();
		m_SettingsMenu.Open();
	}

	public void HideSettingsMenu()
	{
		m_SettingsMenu.Close();
        EnableEditorInteractionAfter();
	}

    public void ShowBossProperties()
    {
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);
        InventoryPanel.Close();
        Singleton<MapEditorManager>.Instance.InteractionDisabled = true;
        Singleton<MapEditorManager>.Instance.ResetSelections();
        m_bossPropertiesPopup.Open();
    }

    public void HideBossProperties()
    {
        SFX.I.Play2DFrom(SFX.I.EditorAccept, 1.0f);
        m_bossPropertiesPopup.Close();
        EnableEditorInteractionAfter();
    }

    /// <summary>
    /// Also opened by answering Yes to the MUST_COMPLETE message.
    /// </summary>
    public void ShowPlayModeSelection()
    {
        InventoryPanel.Close();
        Singleton<MapEditorManager>.Instance.InteractionDisabled = true;
        Singleton<MapEditorManager>.Instance.ResetSelections();
        m_playModeSelection.Open();
    }

    public void HidePlayModeSelection()
    {
        m_playModeSelection.Close();
        EnableEditorInteractionAfter();
    }

    public void PlayMap_VR()
    {
        // The map is saved and the play flags are set before PlayMap runs, so it starts with
        // Cardboard mode and the editor-mode flag already chosen.
        SaveCurrentMap();
        Singleton<GameManager>.Instance.CardboardMode = true;
        Singleton<MapEditorManager>.Instance.InteractionDisabled = true;
        Singleton<GameManager>.Instance.inEditorMode = true;
        Singleton<MapEditorManager>.Instance.PlayMap();
    }

    /// <summary>
    /// Same sequence as PlayMap_VR, with Cardboard mode off.
    /// </summary>
    public void PlayMap_Normal()
    {
        SaveCurrentMap();
        Singleton<GameManager>.Instance.CardboardMode = false;
        Singleton<MapEditorManager>.Instance.InteractionDisabled = true;
        Singleton<GameManager>.Instance.inEditorMode = true;
        Singleton<MapEditorManager>.Instance.PlayMap();
    }

    public void ShowMapSlots()
    {
        InventoryPanel.Close();
        m_EditorMenu.Close();
        // Any pending re-enable is cancelled, so a panel closed just before cannot unlock the
        // editor while the slots are open.
        CancelInvoke("inv_EnableEditorInteraction");
        Singleton<MapEditorManager>.Instance.InteractionDisabled = true;
        Singleton<MapEditorManager>.Instance.ResetSelections();
        m_MapSlots.Open();
    }

    public void HideMapSlots()
    {
        m_MapSlots.Close();
        EnableEditorInteractionAfter();
    }

    /// <summary>
    /// Filled once, on first use, by FindObjectsOfType, which returns only active objects; buttons
    /// added or activated later are not in the cache.
    /// </summary>
    private UIButton[] AllButts;
    public void DisableEditMode()
    {
        if (AllButts == null)
        {
            AllButts = FindObjectsOfType<UIButton>();
        }

        // Buttons with these object names keep their current state; every other cached button is
        // disabled.
        var excludeList = new System.Collections.Generic.List<string>() { "Button_Share", "Button_Menu", "Button_Play", "Button_BuyCoins" };
        foreach (var butt in AllButts)
        {
            if (!excludeList.Contains(butt.name))
            {
                butt.isEnabled = false;
            }
        }
    }

    public void EnableEditMode()
    {
        if (AllButts == null)
        {
            AllButts = FindObjectsOfType<UIButton>();
        }

        var includeList = new System.Collections.Generic.List<string>() { };
        foreach (var butt in AllButts)
        {
            // With no names listed, every cached button is enabled, including those
            // DisableEditMode skipped.
            if (!includeList.Contains(butt.name))
            {
                butt.isEnabled = true;
            }
        }
    }    
}
