/*
 * Back button for the main menu. It slides in when a submenu is shown and keeps a stack of visited
 * menu names. On Back, it pops to the previous menu and asks MainMenuController to show it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuBackButtonController : MonoBehaviour
{
    Vector3 StartPosition;
    Vector3 EndPosition;
    UILabel label;
    Stack<string> NavigationStack = new Stack<string>();
	// Use this for initialization
	void Start () {

        GetComponent<UISprite>().enabled = false;
        label = GetComponentInChildren<UILabel>();
        StartPosition = transform.localPosition;
        // Parks the button 250 units below its layout position, and that offscreen spot becomes
        // the Hide target.
        transform.localPosition = new Vector3(StartPosition.x, StartPosition.y - 250, StartPosition.z);
        EndPosition = transform.localPosition;
    }

    public void Hide( )
    {
        LeanTween.moveLocal(gameObject, EndPosition, MainMenuController.MOVE_SPEED).setEase(LeanTweenType.easeInQuad);

    }
    

    public void Show(string menuName)
    {

        GetComponent<UISprite>().enabled = (menuName != "MainMenuRoot");

        NavigationStack.Push(menuName);
        if (menuName != "MainMenuRoot" && menuName != "PlayModeSelection")
        {
            LeanTween.moveLocal(gameObject, StartPosition, MainMenuController.MOVE_SPEED).setEase(LeanTweenType.easeOutQuad);
        }
        

    }

    public bool IsItRoot()
    {
        return (NavigationStack.Count >= 1);
    }
    public void Back()
    {
        
         // Discards the current menu and pops the one before it; if nothing is left, it falls back
         // to MainMenuRoot.
         string menuName = NavigationStack.Pop();

         if (NavigationStack.Count < 1)
             menuName = "MainMenuRoot";
         else 
             menuName = NavigationStack.Pop();
        MainMenuController.ShowMenu(menuName);
    }
}
