using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Stays alive across loads as the one bootstrapper; a splash scene copy always routes to its
/// stored scene, a copy met later is destroyed.
/// </summary>
public class Bootstrapper : MonoBehaviour
{
	//this script will be attached to the BG object and will be in charge of loading the main game scene
	[System.NonSerialized]
	public int levelToLoad = 3;

	public static Bootstrapper bootstrapper = null;

	public GameObject CardboardHackInstance;

	void Awake()
	{
		// Scene 0 is the splash; entering any other scene first sends play back here so loading
		// always starts from the splash.
		if (Application.loadedLevel == 0)//we are at the splash screen.
		{
			Bugsnag.Notify(new System.InvalidOperationException("Non-fatal"));

			if (!Singleton<GameManager>.Instance.CardboardMode)
				levelToLoad = 9;
				
			if(bootstrapper == null) {
				DontDestroyOnLoad (gameObject);
				bootstrapper = this;
			}
			inv_LoadLevel ();
		}
		else 
		{
			if (bootstrapper == null) { //if we are loaded straight into a level and are not the bootstrapper instance, we're just gonna become the bootstrapper right now.
				DontDestroyOnLoad (gameObject);
				bootstrapper = this;
				// Remembers the scene we were dropped into so the splash can load it after the
				// reroute.
				bootstrapper.levelToLoad = Application.loadedLevel;
				Application.LoadLevel (0);//go to the initial scene, and from that does the inv_LoadLevel stuff.
			} else if (bootstrapper != this) {
				Destroy (gameObject);
			}
		}
	}
		
	void inv_LoadLevel()
	{
		// A second splash copy still uses the kept instance's levelToLoad before its own object
		// goes away.
		if (bootstrapper != this) {
			Destroy(this.gameObject);
		}

		Singleton<SceneTransitionManager>.Instance.LoadScene(bootstrapper.levelToLoad, false, true);
	}
}
