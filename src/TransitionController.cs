/*
 * Transition scene shown when play ends. Outside editor mode it loads the exit scene at once. In
 * editor mode it shows a "Remove Headset" countdown, coloured by whether the player just won,
 * before loading.
 */
using UnityEngine;

public class TransitionController : MonoBehaviour {
	
	public int SchemeID;
	public UILabel countdown;
	public UILabel title;
	public Color32[] TextCol;
	public Color32[] BackgroundCol;
	public Camera cam, cam2;
	
	void Start () {
		
		if(!Singleton<GameManager>.Instance.inEditorMode) {
			Finish();
			return;
		}
		
		title.text = "Remove Headset";
		countdown.text = "5";
		// Scheme 1 after a win, 0 otherwise. Both colour arrays need at least two entries.
		SchemeID = Singleton<GameManager>.Instance.hasJustWon ? 1 : 0;
		cam2.backgroundColor = BackgroundCol[SchemeID];
		cam.backgroundColor = BackgroundCol[SchemeID];
		countdown.color = TextCol[SchemeID];
		title.color = TextCol[SchemeID];
		// The first tick comes after 1 s, then one tick per second.
		InvokeRepeating("Countdown", 1,1);
	}
	
	/// <summary>
	/// The label text is the counter. Starting from 5, the ticks at 1 to 5 s show 4 down to 0, and
	/// the tick at 6 s calls Finish.
	/// </summary>
	void Countdown() {
		int s = int.Parse( countdown.text );
		if(s == 0) {
			Finish();
			return;
		}
		s--;
		countdown.text = s.ToString();
	}
	
	void Finish() {
		// Stops the repeating Countdown so the scene is loaded only once.
		CancelInvoke();
		Singleton<SceneTransitionManager>.Instance.LoadScene( CalculateExitScene() , false, false, true, 0f);
	}
	
	/// <summary>
	/// In editor mode the result is always GS.eDesign, win or lose. Outside editor mode a win gives
	/// scene 5 and a loss gives scene 3, and both clear ShareScoreController.HasIntent. The four
	/// branches cover every combination of the two flags.
	/// </summary>
	public static int CalculateExitScene() {
		int SceneToLoad = (int)GS.eDesign;
		if (Singleton<GameManager>.Instance.hasJustWon && Singleton<GameManager>.Instance.inEditorMode) {
			return (int)GS.eDesign;
		}
		if (Singleton<GameManager>.Instance.hasJustWon && !Singleton<GameManager>.Instance.inEditorMode) {
			ShareScoreController.HasIntent = false;
			return 5;
		}
		if (!Singleton<GameManager>.Instance.hasJustWon && Singleton<GameManager>.Instance.inEditorMode) {
			return (int)GS.eDesign;
		}
		
		if (!Singleton<GameManager>.Instance.hasJustWon && !Singleton<GameManager>.Instance.inEditorMode) {
			ShareScoreController.HasIntent = false;
			return 3;
		}
		
		return SceneToLoad;
	}
}
