using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;
using static Kit;

public static partial class SceneList
{
    /// <summary>The editor's NGUI: toolbar, inventory, messages, coins, menus and popups, each
    /// button calling the handler its name says.</summary>
    static void EditorUI(ShopManager shop)
    {
        GameObject root = Obj("UI Root");
        UIEditorManager ui = Add<UIEditorManager>(root);
        Transform r = root.transform;
        EventDelegate On(string method) => Call(ui, method);

        // Inventory: slides in from the left.
        Inventory inventory = Make<Inventory>("Inventory", r, -2000, 0);
        TweenPosition slide = Add<TweenPosition>(inventory.gameObject);
        slide.from = new Vector3(-2000, 0, 0);
        slide.to = Vector3.zero;
        slide.duration = 0.3f;
        slide.enabled = false;
        Set(inventory, "m_TweenPosition", slide);
        Set(inventory, "m_ItemsTable", Make<UITable>("Items", inventory.transform));
        Set(inventory, "m_BackButton", Button("InventoryBack", inventory.transform, 0, -420, "Back", On("HideInventory")).gameObject);
        InventoryItem itemPrefab = Make<InventoryItem>("InventoryItem");
        Add<UIButton>(itemPrefab.gameObject).onClick.Add(Call(itemPrefab, "Select"));
        ItemWidgets(itemPrefab, itemPrefab.transform);
        Set(inventory, "m_InventoryItem_prefab", Engine.MakePrefab(itemPrefab));
        Set(ui, "InventoryPanel", inventory);

        InventorySelectedItem selected = Make<InventorySelectedItem>("SelectedItem", r, -800, 420);
        selected.Button = Add<UIButton>(selected.gameObject);
        selected.Button.onClick.Add(On("InventorySelected"));
        ItemWidgets(selected, selected.transform);
        Set(ui, "SelectedItem", selected);

        Set(ui, "CameraButton", Button("Button_Camera", r, -450, 480, "Camera", On("SwitchCameraView")));
        Set(ui, "MoveButton", Button("Button_Move", r, -300, 480, "Move", On("MoveSelected")));
        Set(ui, "RotateButton", Button("Button_Rotate", r, -150, 480, "Rotate", On("RotateSelected")));
        Set(ui, "DeleteButton", Button("Button_Delete", r, 0, 480, "Delete", On("DeleteSelected")));
        Set(ui, "ClearButton", Button("Button_Clear", r, 150, 480, "Clear", On("ClearSelected")));
        Set(ui, "BossButton", Button("Button_Boss", r, 300, 480, "Boss", On("ShowBossProperties")));
        Set(ui, "SettingsButton", Button("Button_Settings", r, 450, 480, "Settings", On("ShowSettingsMenu")));
        Set(ui, "PlayMapButton", Button("Button_Play", r, 600, 480, "Play", On("ShowPlayModeSelection")));
        Button("Button_Share", r, 750, 480, "Share", On("ShowSharingConfirm"));
        Set(ui, "MenuButton", Button("Button_Menu", r, 900, 480, "Menu", On("ShowEditorMenu")));
        Button("Button_BuyCoins", r, 900, 380, "Buy coins", On("ShowShopPopup"));
        Set(ui, "MessageLabel", Label("MessageLabel", r, "", 0, -480));
        Set(ui, "CoinsLabel", Label("CoinsLabel", r, "0", 700, 380));

        EditorMenu menu = Make<EditorMenu>("EditorMenu", r);
        GameObject mainButtons = Obj("EditorMenuButtons", menu.transform);
        Set(menu, "NewMapButton", Button("Button_NewMap", mainButtons.transform, 0, 300, "New map", On("NewMapSelected")));
        Button("Button_Load", mainButtons.transform, 0, 150, "Load", On("LoadMapSelected"));
        Set(menu, "SaveMapButton", Button("Button_Save", mainButtons.transform, 0, 0, "Save", On("SaveMapSelected")));
        Set(menu, "ExitButton", Button("Button_Exit", mainButtons.transform, 0, -150, "Exit", On("ExitSelected")));
        Button("Button_CloseMenu", mainButtons.transform, 0, -300, "Close", On("HideEditorMenu"));
        GameObject newButtons = Obj("NewMapButtons", menu.transform);
        Set(menu, "Grid_10x10Button", Button("Button_New10", newButtons.transform, -400, 0, "10x10", On("NewMapGrid10x10Selected")));
        Set(menu, "Grid_20x20Button", Button("Button_New20", newButtons.transform, 0, 0, "20x20", On("NewMapGrid20x20Selected")));
        Set(menu, "Grid_20x20PriceLabel", Label("Price20", newButtons.transform, "", 0, -100));
        Set(menu, "Grid_30x30Button", Button("Button_New30", newButtons.transform, 400, 0, "30x30", On("NewMapGrid30x30Selected")));
        Set(menu, "Grid_30x30PriceLabel", Label("Price30", newButtons.transform, "", 400, -100));
        Button("Button_NewMapBack", newButtons.transform, 0, -300, "Back", Call(menu, "ShowMainMenu"));
        Set(menu, "EditorMenuButtons", mainButtons);
        Set(menu, "NewMapButtons", newButtons);
        Set(ui, "m_EditorMenu", menu);

        SettingsMenu settings = Make<SettingsMenu>("SettingsMenu", r);
        Label("SettingsTitle", settings.transform, "Extend the map", 0, 250);
        Set(settings, "Grid_20x20Button", Button("Button_Extend20", settings.transform, -200, 0, "20x20", On("ExtendMapGrid20x20Selected")));
        Set(settings, "Grid_20x20PriceLabel", Label("ExtendPrice20", settings.transform, "", -200, -100));
        Set(settings, "Grid_30x30Button", Button("Button_Extend30", settings.transform, 200, 0, "30x30", On("ExtendMapGrid30x30Selected")));
        Set(settings, "Grid_30x30PriceLabel", Label("ExtendPrice30", settings.transform, "", 200, -100));
        Button("Button_CloseSettings", settings.transform, 0, -300, "Close", On("HideSettingsMenu"));
        Set(ui, "m_SettingsMenu", settings);

        InfoPopup info = Make<InfoPopup>("InfoPopup", r);
        Set(info, "BodyText", Label("InfoText", info.transform, "", 0, 150));
        Set(info, "YesButton", Button("Button_Yes", info.transform, -200, -150, "Yes", On("InfoPopupYesSelected")));
        Set(info, "NoButton", Button("Button_No", info.transform, 200, -150, "No", On("InfoPopupNoSelected")));
        Set(ui, "m_InfoPopup", info);

        ShopPopup shopPopup = Make<ShopPopup>("ShopPopup", r);
        Set(shopPopup, "CoinsPack01Button", ShopButton("CoinsPack01", shopPopup.transform, -400, 200, "100 coins", "com.mitatra.blink.coins100"));
        Set(shopPopup, "CoinsPack02Button", ShopButton("CoinsPack02", shopPopup.transform, 0, 200, "300 coins", "com.mitatra.blink.coins300"));
        Set(shopPopup, "CoinsPack03Button", ShopButton("CoinsPack03", shopPopup.transform, 400, 200, "1000 coins", "com.mitatra.blink.coins1000"));
        for (int level = 1; level <= 3; level++)
            Add<LevelButton>(ShopButton("BossLevel" + level, shopPopup.transform, (level - 2) * 400, 0, "Boss level " + level, "com.mitatra.blink.level" + level).gameObject).level = level;
        Add<MonitorAds>(Button("Button_WatchAd", shopPopup.transform, -200, -200, "Watch an ad: 50 coins", Call(shop, "WatchAd")).gameObject);
        Button("Button_CloseShop", shopPopup.transform, 200, -200, "Close", On("CloseShopPopup"));
        Set(ui, "m_shopPopup", shopPopup);

        BossPropertiesPopup boss = Make<BossPropertiesPopup>("BossPropertiesPopup", r);
        string[] rows = { "Stamina", "Observation", "Noise" };
        for (int row = 0; row < 3; row++)
        {
            Label(rows[row] + "Label", boss.transform, rows[row], -700, 200 - row * 150);
            List<AbilityBar> bars = new List<AbilityBar>();
            for (int i = 1; i <= 8; i++)
            {
                AbilityBar bar = Make<AbilityBar>(rows[row] + i, boss.transform, -500 + i * 100, 200 - row * 150);
                bar.Button = Add<UIButton>(bar.gameObject);
                Set(bar, "m_Sprite", Add<UISprite>(bar.gameObject));
                bars.Add(bar);
            }
            Set(boss, "m_" + rows[row] + "Bars", bars);
        }
        Set(boss, "m_CoinsLeft", Label("CoinsLeft", boss.transform, "", 0, 350));
        Set(boss, "m_BarCost", Label("BarCost", boss.transform, "", 400, 350));
        Set(boss, "m_BoosLevelSprite", Make<UISprite>("BossLevel", boss.transform, -400, 350));
        Button("Button_Accept", boss.transform, -300, -300, "Accept", Call(boss, "AcceptAbilities"));
        Button("Button_Upgrade", boss.transform, 0, -300, "Upgrade", Call(boss, "Upgrade"));
        Button("Button_CloseBoss", boss.transform, 300, -300, "Close", On("HideBossProperties"));
        Set(ui, "m_bossPropertiesPopup", boss);

        PlayModeSelection play = Make<PlayModeSelection>("PlayModeSelection", r);
        Set(play, "VRButton", Button("Button_PlayVR", play.transform, -300, 0, "Cardboard VR", On("PlayMap_VR")));
        Set(play, "NormalButton", Button("Button_PlayNormal", play.transform, 300, 0, "Normal", On("PlayMap_Normal")));
        Button("Button_ClosePlay", play.transform, 0, -300, "Close", On("HidePlayModeSelection"));
        Set(ui, "m_playModeSelection", play);

        MapSlots slots = Make<MapSlots>("MapSlots", r);
        Set(slots, "m_ItemsTable", Make<UITable>("Slots", slots.transform));
        MapSlotItem slotPrefab = Make<MapSlotItem>("MapSlotItem");
        UIButton slotButton = Add<UIButton>(slotPrefab.gameObject);
        slotButton.onClick.Add(Call(slotPrefab, "Select"));
        Set(slotPrefab, "m_ItemButton", slotButton);
        Set(slotPrefab, "m_ItemLabel", Label("Label", slotPrefab.transform, ""));
        Set(slots, "m_MapSlotItem_prefab", Engine.MakePrefab(slotPrefab));
        Button("Button_CloseSlots", slots.transform, 0, -300, "Close", On("HideMapSlots"));
        Set(ui, "m_MapSlots", slots);
    }

    /// <summary>The sprite, caption, price tag and price of an inventory slot.</summary>
    static void ItemWidgets(MonoBehaviour item, Transform t)
    {
        Set(item, "m_ItemNameLabel", Label("Name", t, ""));
        Set(item, "m_ItemSprite", Make<UISprite>("Sprite", t));
        Set(item, "m_ItemPriceTagSprite", Make<UISprite>("PriceTag", t, 0, -40));
        Set(item, "m_ItemPriceLabel", Label("Price", t, "", 0, -40));
    }

    /// <summary>A shop button: ShopItem buys its product on click and shows its price.</summary>
    static UIButton ShopButton(string name, Transform parent, float x, float y, string caption, string productId)
    {
        UIButton button = Button(name, parent, x, y, caption);
        Label("PriceText", button.transform, "", 0, -50);
        Add<ShopItem>(button.gameObject).id = productId;
        return button;
    }
}
