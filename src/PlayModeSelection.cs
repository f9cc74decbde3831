/*
 * Panel offering VR and normal play buttons. It only shows and hides, and starts hidden.
 */
using UnityEngine;

public class PlayModeSelection : MonoBehaviour 
{
	
	[SerializeField]
	private UIButton VRButton;
	
	[SerializeField]
	private UIButton NormalButton;
	
	
    private bool isOpen;
	
	// Use this for initialization
	void Awake()
	{
		// Set true first so that Close's guard lets it hide the panel at load.
		isOpen = true;
		Close();
	}	

	
    public void Open()
    {
		if (isOpen) return;
		
		isOpen = true;
        gameObject.SetActive(true);
    }
    
    public void Close()
    {
        if (!isOpen) return;
		
		isOpen = false;
        gameObject.SetActive(false);
    }

}
