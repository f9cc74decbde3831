/*
 * Handles gaze interaction: each frame it casts a ray from the active cursor along its forward
 * direction against the LookTimerCollisionObjects layer. It marks the LookTimerCollisionItem hit
 * as looked at and clears the previous one. The cursor shows only while such an item is hit or the
 * VR menu is open. The public methods serve as menu and pickup actions, forwarding to the game,
 * UI, inventory and player objects.
 */
using UnityEngine;

public class StareManager : Singleton<StareManager> {

    [SerializeField]
    private Transform m_CursorNormal;

    [SerializeField]
    private Transform m_CursorVR;

    private Transform Cursor;

    [SerializeField]
    private PlayerInventory m_PlayerInventory;

    [SerializeField]
    private PlayerController m_PlayerController;

    private LookTimerCollisionItem _currentItem;
    private LookTimerCollisionItem _lastItem;

    private void Start() {
        // Update reads Cursor, so the cursor for the current mode must be chosen here first.
        Cursor = Singleton<GameManager>.Instance.CardboardMode ? m_CursorVR : m_CursorNormal;
    }



    private void Update() {
        // did we look at an interactive element that is collideable
        int layerMask = (1 << LayerMask.NameToLayer("LookTimerCollisionObjects"));

        RaycastHit hit_Inter;

        Ray ray = new Ray {
            direction = Cursor.transform.forward,
            origin = Cursor.transform.position
        };

        // The gaze reaches 3 units during play and 6 before the game starts.
        bool didHit_Inter = Physics.Raycast(ray, out hit_Inter, Singleton<GameManager>.Instance.hasGameStarted ? 3f : 6f, layerMask);
        // Hidden each frame by default; the menu check and an item hit turn it back on.
        Cursor.gameObject.SetActive(false);

        if(Singleton<UIMainGameManager>.Instance.isMenuVROpen) {
            Cursor.gameObject.SetActive(true);
        }

        // With no hit, the RaycastHit keeps its default empty collider.
        if(hit_Inter.collider != null) {

            LookTimerCollisionItem lookTimerItem = hit_Inter.collider.GetComponent<LookTimerCollisionItem>();

            // A hit collider without the component leaves the current item still marked as looked
            // at.
            if(lookTimerItem) {
                Cursor.gameObject.SetActive(true);
                // When the gaze moves straight from one item to another, the old one is cleared
                // before the new one is set.
                if(_currentItem != null && _currentItem != lookTimerItem)
                    _currentItem.IsOver(false);

                lookTimerItem.IsOver(true);
                _currentItem = lookTimerItem;
            }
        } else   {
            if(_currentItem) {
                _currentItem.IsOver(false);
                _currentItem = null;
            }
        }
    }

    public void AddTreasureToInventory() {
        // A treasure item must be on the player's tile; its pickup animation plays before the
        // inventory gains the treasure.
        Singleton<EnvironmentGenerator>.Instance.GetPlayerTile().GetItemOfType(EnvironmentEnums.eItemType.TREASURE).PlayAnimation("Pickup");
        m_PlayerInventory.AddItem(EnvironmentEnums.eItemType.TREASURE);

        
    }

    public void ExitGame() {
        Singleton<UIMainGameManager>.Instance.ExitSelected();
    }

    public void RestartGame() {
        // Unpauses before reloading the scene.
        Singleton<GameManager>.Instance.Unpause();
        Singleton<GameManager>.Instance.ReloadScene();
    }

    public void CloseVRMenu() {
        Singleton<UIMainGameManager>.Instance.HideMenuVR();
    }

    public void StartGame() {
        m_PlayerController.MoveToStartingPosition();
    }
}
