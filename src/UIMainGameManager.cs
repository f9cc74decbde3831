/*
 * Runs the in-game pause UI in both normal and Cardboard VR modes. Awake hides every panel, and
 * Start can set up the UI camera for the active mode. In VR, ShowMenuVR and HideMenuVR tween the
 * HUD into and out of view over 1.5 seconds. Each finishes through a delayed Invoke callback, and
 * _isAnimating is true in between. The exit and restart handlers unpause before changing scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class UIMainGameManager : Singleton<UIMainGameManager> {
	[SerializeField]
	private RenderTexture m_UIRenderTexture;
	[SerializeField]
	private Camera m_camera;
	[SerializeField]
	private GameObject m_PausePanelNormal;
	[SerializeField]
	private GameObject m_PausePanelVR;
	[SerializeField]
	private GameObject m_UIButtons;
	[SerializeField]
	private GameObject m_VRHUDContainer;
	[SerializeField]
	private GameObject m_VRHUDContent;
	[SerializeField]
	private Animator m_VRHUDAnimator;
	[SerializeField]
	private bool m_SetRenderTextureOnInit = true;
	[SerializeField]
	private List<SpriteLookTimer> m_VRLookTimers;
	[SerializeField]
	private GameObject m_PaperPause;
	[SerializeField]
	private GameObject m_PaperDead;
	[SerializeField]
	private UIWidget[] m_DeadTintObjects;
	Color ClearColour = Color.white;
	public bool isMenuVROpen;
	private bool _clearColourSet;
	private bool _isAnimating;
	// Use this for initialization
	void Awake () {
		m_VRHUDContainer.SetActive(false);
		m_PausePanelNormal.SetActive(false);
		m_PausePanelVR.SetActive(false);
		m_UIButtons.SetActive(false);

	}
	void Start () {
		if(m_SetRenderTextureOnInit){
			SetRenderTexture();
		}
	}

	public void Die(){
		m_UIButtons.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.P)){
			ShowMenuVR();
		}
		if(Input.GetKeyUp(KeyCode.O)){
			HideMenuVR();
		}
	}

	public bool IsAnimating(){
		return _isAnimating;
	}

	public void SetClearColour(Color clearColour){
		// Alpha is forced to 0, so cleared areas of the render texture stay transparent. The flag
		// stops SetRenderTexture from overwriting this colour with the white default.
		m_camera.backgroundColor = new Color(clearColour.r, clearColour.g, clearColour.b, 0);
		_clearColourSet = true;
	}
	
	public void SetRenderTexture(){
		if(!GameManager.Instance.CardboardMode){
			// Clearing only depth draws the UI over whatever the game camera has already rendered.
			m_camera.clearFlags = CameraClearFlags.Depth;	
			UICamera uiCamera = m_camera.GetComponent<UICamera>();
			uiCamera.useTouch = true;
			uiCamera.useMouse = true;
			m_UIButtons.SetActive(true);
		}else{
			m_camera.clearFlags = CameraClearFlags.SolidColor;
			if(!_clearColourSet){
				m_camera.backgroundColor = new Color(ClearColour.r, ClearColour.g, ClearColour.b, 0);
			}
			m_camera.targetTexture = m_UIRenderTexture;
		}

	}

	public void ShowMenu(){
		if(GameManager.Instance.CardboardMode){
			ShowMenuVR();
		}else{
			ShowMenuNormal();
		}
	}

	public void ShowMenuNormal(){
		// Exactly one of the two paper panels is shown, chosen by whether the player is dead.
		m_PaperPause.SetActive(!FindObjectOfType<PlayerController>().IsDead);
		m_PaperDead.SetActive(FindObjectOfType<PlayerController>().IsDead);

		m_PausePanelNormal.SetActive(true);
		GameManager.Instance.Pause();
	}

	public void HideMenuNormal(){
		m_PausePanelNormal.SetActive(false);
		GameManager.Instance.Unpause();
	}

	public void ShowMenuVR(){
		// isMenuVROpen is set before the tween starts, so repeated calls during the opening
		// animation also return here.
		if(isMenuVROpen){
			return;
		}

		foreach(var item in FindObjectsOfType<DeadRemover>()){
			item.gameObject.SetActive(true);
		}

		_isAnimating = true;
		isMenuVROpen = true;
		// The game runs while the HUD animates, and inv_ShowMenuVR pauses it once the 1.5 s tween
		// ends.
		GameManager.Instance.Unpause();
		// The HUD starts aligned with the head, tilted 30 degrees if the player is dead or 90
		// otherwise. It then eases back to zero local rotation.
		m_VRHUDContainer.transform.rotation = Cardboard.SDK.GetComponentInChildren<CardboardHead>().transform.rotation;
		if(FindObjectOfType<PlayerController>().IsDead){
			m_VRHUDContainer.transform.Rotate(30,0,0);
		}else{
			m_VRHUDContainer.transform.Rotate(90,0,0);
		}
		Vector3 desired = Vector3.zero;
		LeanTween.rotateLocal(m_VRHUDContainer, desired, 1.5f).setEase(LeanTweenType.easeOutQuad);
		// Suppose a hide started less than 1.5 s ago. Cancelling its pending inv_HideMenuVR stops
		// it from deactivating the HUD this call is showing.
		CancelInvoke("inv_ShowMenuVR");
		CancelInvoke("inv_HideMenuVR");
		m_VRHUDContainer.SetActive(true);
		m_PausePanelVR.SetActive(true);
		Invoke("HackFrame", 0.3f);
		Invoke("inv_ShowMenuVR", 1.5f);

	}
	void HackFrame(){
		m_VRHUDContent.SetActive(true);
	}
	void inv_ShowMenuVR(){
		FindObjectOfType<LockView>().LockNow();
		GameManager.Instance.Pause();
		_isAnimating = false;
	}

	public void HideMenuVR(){
		if(!isMenuVROpen){
			return;
		}
		_isAnimating = true;
		isMenuVROpen = false;
		GameManager.Instance.Unpause();
			// Look timers are disabled as soon as hiding starts. They are reset only in
			// inv_HideMenuVR, after the tween.
			for (int i = 0; i < m_VRLookTimers.Count; i++)
				m_VRLookTimers[i].SetEnabled(false);
		// Rotates back to 90 degrees pitch, the same start angle used when opening for a living
		// player.
		LeanTween.rotateLocal(m_VRHUDContainer, new Vector3(90,0,0), 1.5f).setEase(LeanTweenType.easeInQuad);
		FindObjectOfType<LockView>().UnLockNow();
		CancelInvoke("inv_ShowMenuVR");
		CancelInvoke("inv_HideMenuVR");
		Invoke("inv_HideMenuVR", 1.5f);
	}
	void inv_HideMenuVR(){
			for (int i = 0; i < m_VRLookTimers.Count; i++)
				m_VRLookTimers[i].Reset();

		m_PausePanelVR.SetActive(false);
		m_VRHUDContainer.SetActive(false);
		_isAnimating = false;
	}

	public void ExitSelected(){
		Debug.Log("ExitSelected" + GameManager.Instance.CardboardMode);
		GameManager.Instance.Unpause();
		// Cardboard mode goes to a fixed scene index, while normal mode asks
		// TransitionController.CalculateExitScene.
		if(GameManager.Instance.CardboardMode){
			GameManager.Instance.GotoScene(4, 0f);	
		}else{
			GameManager.Instance.GotoScene(TransitionController.CalculateExitScene(), 0f);	
		}
	}
	
	public void RestartSelected(){
		Debug.Log("Restart");
		GameManager.Instance.Unpause();
		GameManager.Instance.ReloadScene();
	}
}
