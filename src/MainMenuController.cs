/*
 * Slides menu panels in and out of view with LeanTween and keeps shared static references to the
 * active panel, the title and the back button. Each panel records its scene position as
 * StartPosition in Start, then on its first LateUpdate moves to x = -2160 and records that as
 * EndPosition, so panels begin off screen. The static ShowMenu(string) tweens every controller
 * whose GameObject name matches back to StartPosition, makes it active, and sets the title text
 * for the menu names it knows. The root panel schedules LaunchDefault, which opens either the play
 * mode selection with shared map data or the root menu.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    public const float MOVE_SPEED = 0.25f;
    protected Vector3 StartPosition;
    protected Vector3 EndPosition;

    public static MainMenuController ActiveMenu;
    public static MainMenuTitle mainMenuTitle;
    public static MainMenuBackButtonController backButton;

    protected virtual void Start()
    {

        if (mainMenuTitle == null)
            mainMenuTitle = GameObject.FindObjectOfType<MainMenuTitle>();

        if ( backButton == null)
            backButton = GameObject.FindObjectOfType<MainMenuBackButtonController>();

        StartPosition = transform.localPosition;

        //// Show the main menu by default 
        if (name=="MainMenuRoot")
            Invoke("LaunchDefault", 0.1f);
    }

    void LateUpdate()
    {
        // EndPosition starts as zero, so this runs on the first LateUpdate only; afterwards its x
        // is -2160.
        if ( EndPosition.x == 0 )
        {
            transform.localPosition = new Vector3(-2160, 0, 0);
            EndPosition = transform.localPosition;
        }
    }

    void LaunchDefault()
    {
        if ( ShareScoreController.HasIntent)
        {
            GameManager.Instance.MapDataString = FindObjectOfType<ShareScoreController>().IntentData;

            MainMenuController.ShowMenu("PlayModeSelection");
        }
        else
        {
            GameManager.Instance.MapDataString = string.Empty;
            ShowMenu("MainMenuRoot");
        }
    }

    public static void ShowMenu(string menuname)
    {

        foreach (MainMenuController controller in GameObject.FindObjectsOfType<MainMenuController>())
        {
            if (controller.name == menuname)
                controller.ShowMenu();
        }
        
        switch (menuname)
        {
            case "MainMenuPlay":
                mainMenuTitle.Show("Play");
                break;
            case "MainMenuCreate":
                mainMenuTitle.Show("Create");
                break;
            case "MainMenuChallengeMaps":
                mainMenuTitle.Show("Play -> Challenge Maps");
                break;
            case "MainMenuCreatedMaps":
                mainMenuTitle.Show("Play -> Created Maps");
                break;
            case "MainMenuSavedMaps":
                mainMenuTitle.Show("Play -> Saved Maps");
                break;
                
        }
    }



    public virtual void ShowMenu()
    {
        backButton.Show(name);
        ActiveMenu = this;
        LeanTween.moveLocal(gameObject, StartPosition, MainMenuController.MOVE_SPEED).setEase(LeanTweenType.easeOutQuad);
    }

    public virtual void HideMenu()
    {
        LeanTween.moveLocal(gameObject, EndPosition, MainMenuController.MOVE_SPEED).setEase(LeanTweenType.easeInQuad);
    }


}
