/*
 * Handles presses on named main-menu buttons and picks each button's behaviour by its GameObject
 * name. Start disables map buttons whose data is absent. OnPress hides the active menu, title and
 * back button, then after MOVE_SPEED seconds runs DoAction, which opens another menu, loads a
 * scene, or stores map data on GameManager before showing the play mode selection. The static
 * InAction flag blocks further presses from the press until 0.25 seconds after DoAction starts.
 */
using UnityEngine;

public class MenuButtonController : MonoBehaviour
{
    /// <summary>
    /// Static, so a press on one button locks out every other button too.
    /// </summary>
    public static bool InAction = false;

    // Use this for initialization
    void Start()
    {
        // Names number slots from 1, but the index passed is 0-based; for example ChallengeMap3
        // tests index 2.
        switch (name)
        {
            case "ChallengeMap1":
                TestChallengeMap(0);
                break;
            case "ChallengeMap2":
                TestChallengeMap(1);
                break;
            case "ChallengeMap3":
                TestChallengeMap(2);
                break;
            case "ChallengeMap4":
                TestChallengeMap(3);
                break;
            case "ChallengeMap5":
                TestChallengeMap(4);
                break;
            case "Saved1":
                TestSavedMap(0);
                break;
            case "Saved2":
                TestSavedMap(1);
                break;
            case "Saved3":
                TestSavedMap(2);
                break;
            case "Saved4":
                TestSavedMap(3);
                break;
            case "Saved5":
                TestSavedMap(4);
                break;
            case "Created1":
                TestCreatedMap(0);
                break;
            case "Created2":
                TestCreatedMap(1);
                break;
            case "Created3":
                TestCreatedMap(2);
                break;
            case "Created4":
                TestCreatedMap(3);
                break;
            case "Created5":
                TestCreatedMap(4);
                break;
        }

    }

    void OnPress()
    {
        if (InAction)
            return;
        InAction = true;
        HideCurrentMenu();
        // The delay equals the hide tween's length, so the next menu opens once the old one has
        // slid away.
        Invoke("DoAction", MainMenuController.MOVE_SPEED);
    }

    void HideCurrentMenu()
    {
        MainMenuController.ActiveMenu.HideMenu();
        MainMenuController.mainMenuTitle.Hide();
        MainMenuController.backButton.Hide();
    }

    protected virtual void DoAction()
    {
        // Scheduled before the switch so the lock lifts 0.25 seconds later whichever branch runs;
        // a name with no case only unlocks.
        Invoke("EndAction", 0.25f);

        switch (name)
        {
            case "PlayButton":
                MainMenuController.ShowMenu( "MainMenuPlay" );
                break;
            case "CreateButton":
                MainMenuController.ShowMenu("MainMenuCreate");
                break;
            case "HowToPlay":
                SceneTransitionManager.Instance.LoadScene((int)GS.eIndex, false, false, true, 0);
                break;
            case "Settings":
                MainMenuController.ShowMenu("MainMenuSettings");
                break;
            case "ChallengeMaps":
                MainMenuController.ShowMenu("MainMenuChallengeMaps");
                break;
            case "CreatedMaps":
                MainMenuController.ShowMenu("MainMenuCreatedMaps");
                break;
            case "SavedMaps":
                MainMenuController.ShowMenu("MainMenuSavedMaps");
                break;

            case "CommunityMaps":
                    Application.OpenURL("http://maps.example/map-listings/");
                break;

            case "ButtonClose":
                // ButtonClose goes through the shared back button, while BackButton uses the
                // controller on this same object.
                MainMenuController.backButton.Back();
                break;
            case "BackButton":
                this.GetComponent<MainMenuBackButtonController>().Back();
                break;

            case "ChallengeMap1":
                ShowChallengeMap(0);
                break;
            case "ChallengeMap2":
                ShowChallengeMap(1);
                break;
            case "ChallengeMap3":
                ShowChallengeMap(2);
                break;
            case "ChallengeMap4":
                ShowChallengeMap(3);
                break;
            case "ChallengeMap5":
                ShowChallengeMap(4);
                break;
            case "Saved1":
                ShowSavedMap(0);
                break;
            case "Saved2":
                ShowSavedMap(1);
                break;
            case "Saved3":
                ShowSavedMap(2);
                break;
            case "Saved4":
                ShowSavedMap(3);
                break;
            case "Saved5":
                ShowSavedMap(4);
                break;
            case "Slot1":
                ShowSlot(0);
                break;
            case "Slot2":
                ShowSlot(1);
                break;
            case "Slot3":
                ShowSlot(2);
                break;
            case "Slot4":
                ShowSlot(3);
                break;
            case "Slot5":
                ShowSlot(4);
                break;
            case "Created1":
                ShowCreatedMap(0);
                break;
            case "Created2":
                ShowCreatedMap(1);
                break;
            case "Created3":
                ShowCreatedMap(2);
                break;
            case "Created4":
                ShowCreatedMap(3);
                break;
            case "Created5":
                ShowCreatedMap(4);
                break;
                case "VRButton":
                PlayMap_VR();
                break;
            case "NormalButton":
                PlayMap_Normal();
                break;
        }
    }

    void EndAction()
    {
        InAction = false;
    }
    
    void ShowCreatedMap(int i)
    {
        // Turns the 0-based index into the 1-based key suffix, so index 0 reads mapData_slot_1.
        i++;
        string levelJson = PlayerPrefs.GetString("mapData_slot_" + i, string.Empty);

        // The level id is the MD5 hash of the stored JSON, so identical map data yields the same
        // id.
        GameManager.Instance.levelId = Utils.CalculateMD5Hash(levelJson);
        GameManager.Instance.MapDataString = levelJson;

        MainMenuController.ShowMenu("PlayModeSelection");
    }

    void ShowSlot(int i)
    {
        // The 1-based slot index and editor mode are set before InitData runs; the design scene is
        // chosen by the CardboardMode already set on GameManager.
        GameManager.Instance.MapDataSlotIndex = (i + 1);
        GameManager.Instance.inEditorMode = true;

        GameManager.Instance.InitData();

        if (GameManager.Instance.CardboardMode)
            SceneTransitionManager.Instance.LoadScene((int)GS.eDesignVR, false, false, true, 0);
        else
            SceneTransitionManager.Instance.LoadScene((int)GS.eDesign, false, false, true, 0);
    }

    /// <summary>
    /// Ignores the index and opens the play mode selection with whatever map data GameManager
    /// already holds.
    /// </summary>
    void ShowSavedMap(int i)
    {
        MainMenuController.ShowMenu("PlayModeSelection");
    }

    void ShowChallengeMap(int i)
    {
        // Ids run from Challenge_0 and match the ChallengeMaps index; the first three maps offer a
        // play mode choice, and index 3 and above go straight to VR play.
        GameManager.Instance.levelId = "Challenge_" + i;
        GameManager.Instance.MapDataString = MainMenuContainer.ChallengeMaps[i];
        if ( i < 3 )
            MainMenuController.ShowMenu("PlayModeSelection");
        else
            PlayMap_VR();
    }


    void TestSavedMap(int i)
    {
        i++;
        string levelJson = PlayerPrefs.GetString("Saved_mapData_slot_" + i, string.Empty);

        this.GetComponent<UIButton>().isEnabled = false;
    }

    void TestChallengeMap(int i)
    {
        // Enabled only when ChallengeMaps has an entry at this index; with three maps,
        // ChallengeMap4 (index 3) is disabled.
        this.GetComponent<UIButton>().isEnabled = (MainMenuContainer.ChallengeMaps.Length > i);
    }

    void TestCreatedMap(int i)
    {
        i++;
        string levelJson = PlayerPrefs.GetString("mapData_slot_" + i, string.Empty);
        // A missing key returns the empty default, which disables the button.
        this.GetComponent<UIButton>().isEnabled = (levelJson != string.Empty);
    }

    public void PlayMap_VR()
    {
        GameManager.Instance.inEditorMode = false;
        GameManager.Instance.CardboardMode = true;
        SceneTransitionManager.Instance.LoadScene((int)GS.ePlayVR, false, false, true, 0);
    }

    public void PlayMap_Normal()
    {
        GameManager.Instance.inEditorMode = false;
        GameManager.Instance.CardboardMode = false;
        // Loads the same scene as PlayMap_VR; only the CardboardMode flag differs.
        SceneTransitionManager.Instance.LoadScene((int)GS.ePlayVR, false, false, true, 0);
    }
}
