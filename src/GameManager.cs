/*
 * Persistent singleton that holds game-wide flags and the saved map string, and routes scene
 * changes to SceneTransitionManager. Awake keeps it alive across loads and reads PlayerPrefs.
 * GotoScene and ResetGame may defer a load with Invoke; OnLevelWasLoaded cancels those pending
 * calls and clears the pause once a real scene arrives.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameManager : Singleton<GameManager>
{
	public string version = "0.0.1";

	[System.NonSerialized]
	public bool isPaused;

	[System.NonSerialized]
	public bool hasJustWon;

	[System.NonSerialized]
	public bool hasGameStarted;

	[System.NonSerialized]
	public bool inEditorMode;

	[System.NonSerialized]
	public int SelectedTheme;

	[System.NonSerialized]
	public int currentScene;
	int sceneToGoTo;

	public bool clearPlayerData = false;

	public string levelId = string.Empty;

	[System.NonSerialized]
	public int MapDataSlotIndex = 1;
	public int MapDataSlotsNumber = 4;
	[System.NonSerialized]
	public string MapDataString = string.Empty;

	//the map materials controller/pools
	public MapMaterialsList MapMaterials;

	//here we setup our environment materials
	//we copy all the materials into this struct list, so we can easily access them
	public EnvironmentMaterialsList EnvironmentMaterials;

	public bool CardboardMode;

	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		InitData();
	}

	public void InitData()
	{
		//frame rate stuff
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 0;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		GetPlayerPrefs();
	}

	void GetPlayerPrefs()
	{
		 // A missing key reads as 1, so the first run on a device clears every map slot before the
		 // flag is written back as 0.
		 int isFirstTime = PlayerPrefs.GetInt("isFirstTime",1);
		
		if(clearPlayerData || isFirstTime == 1)
		{
			ClearPlayerPrefs();
		}	

		PlayerPrefs.SetInt("isFirstTime",0);
		PlayerPrefs.Save();

				Debug.Log("GetPlayerPrefs");
		
		//load the map string for the current slot
		MapDataString = PlayerPrefs.GetString("mapData_slot_"+Singleton<GameManager>.Instance.MapDataSlotIndex.ToString());
		Debug.Log(MapDataString);
	}

	void ClearPlayerPrefs()
	{
		PlayerPrefs.SetString("mapData_slot_1",string.Empty);

		// Slot 1 is cleared above, so the loop covers 2 through MapDataSlotsNumber; with the
		// default of 4 that is slots 2, 3 and 4.
		for(int i=2;i<=MapDataSlotsNumber;i++)
		{
			PlayerPrefs.SetString("mapData_slot_"+i.ToString(),string.Empty);
		}
	}

	public void ResetGame(float afterTime = 0f)
	{
		Invoke("ReloadScene",afterTime);
	}

	public void GotoScene(int scene, float afterTime = 0f)
	{
		sceneToGoTo = scene;
		if(afterTime > 0f)
		{
			// Invoke runs on scaled time, so time is restored first; at timeScale 0 a paused game
			// would never reach the load.
			Time.timeScale = 1f;
			Invoke("inv_loadScene", afterTime);
		}
		else
		{
			inv_loadScene();
		}
	}

	public void ClearData()
	{
		clearPlayerData = true;
		GetPlayerPrefs();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			switch(currentScene)
			{
				case 3:
				// On the menu scene, Escape quits only from the root menu; from any submenu it
				// reloads scene 3.
				if(MainMenuController.ActiveMenu.name == "MainMenuRoot")
				{
					//if we are on the menu: close the app
					Application.Quit();
				}
				else
				{
					GotoScene(3);
				}
				break;
				default:
				GotoScene(3);//go to menu scene
				break;
			}
		}


		if(Input.GetKeyDown(KeyCode.R))
		{
			Singleton<SceneTransitionManager>.Instance.LoadScene(Application.loadedLevel, false, false); 
		}
		if(Input.GetKeyDown(KeyCode.E))
		{
			Singleton<SceneTransitionManager>.Instance.LoadScene((int)GS.eDesign, false, false); 
		}
	}

	public void Pause()
	{
		Time.timeScale = 0f;
		isPaused = true;
	}

	public void Unpause()
	{
		Time.timeScale = 1f;
		isPaused = false;
	}

	public void ReloadScene()
	{
		PlayerController p = GameObject.FindObjectOfType<PlayerController>();
		p.enabled = false;
		Singleton<SceneTransitionManager>.Instance.LoadScene(Application.loadedLevel, true, false, true, 0f); 
	}

	void inv_loadScene()
	{
		// An index past the build's scene count falls back to the design scene.
		if(sceneToGoTo >= Application.levelCount)
		{
			Singleton<SceneTransitionManager>.Instance.LoadScene((int)GS.eDesign, false, false, true, 0f); 
		}
		else
		{
			Singleton<SceneTransitionManager>.Instance.LoadScene(sceneToGoTo, false, false, true, 0f); 
		}
	}

	void OnLevelWasLoaded(int level)
	{
		if(level == 0)//the loading screen
		{
			return;
		}

		// Dropping queued loads stops a reload scheduled in the previous scene from firing in this
		// one.
		CancelInvoke("ReloadScene");
		CancelInvoke ("inv_loadScene");
		currentScene = level;
		isPaused = false;
		Time.timeScale = 1f;
	}
}
