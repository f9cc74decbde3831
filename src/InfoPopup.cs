/*
 * Message popup that starts hidden. Open sets the body text and shows it; a call made while
 * already open is ignored, so the text already shown stays.
 */
using UnityEngine;

public class InfoPopup : MonoBehaviour 
{
	
	[SerializeField]
	private UIButton YesButton;
	
	[SerializeField]
	private UIButton NoButton;
	
	[SerializeField]
	private UILabel BodyText;
	
	
    private bool isOpen;
	
	// Use this for initialization
	void Awake()
	{
		// Set true first so that Close's guard lets it hide the popup at load.
		isOpen = true;
		Close();
	}	

	
    public void Open(string bodyText)
    {
		if (isOpen) return;
		
		BodyText.text = bodyText;
		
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
