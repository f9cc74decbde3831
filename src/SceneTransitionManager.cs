/*
 * Persistent singleton that covers scene loads with a fading curtain. Each LoadScene stops any
 * running transition and starts a coroutine that fades the curtain in, frees unused assets, loads
 * the scene and then fades the curtain out; m_isShowing is true while this runs. Loading the VR
 * play scene also fades the audio listener to silence, and the int coroutine fades it back at its
 * end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Analytics;

public class SceneTransitionManager : Singleton<SceneTransitionManager>
{
	[SerializeField]
	private TweenAlpha m_LoadingCurtainTween;

	[SerializeField]
	private GameObject m_LoadingText;

	private bool m_isShowing;

	void Awake()
	{
		DontDestroyOnLoad (this.gameObject);
	}

	public GameObject GetCurtain()
	{
		return m_LoadingCurtainTween.gameObject;
	}


	public void SetCurtainColour(Color c)
	{
		m_LoadingCurtainTween.gameObject.GetComponent<UISprite>().color = c;
	}

	public void LoadScene(string sceneName, bool skipAnimation = false, bool showText = true)
	{
		// Stopping all coroutines abandons any transition already in progress, so the newest
		// request wins.
		StopAllCoroutines();
		StartCoroutine(ILoadScene(sceneName, skipAnimation, showText));
	}

	public void LoadScene(int sceneId, bool skipAnimation = false, bool skipOut = false, bool showText = true, float delay = 0f)
	{
		StopAllCoroutines();
		StartCoroutine(ILoadScene (sceneId, skipAnimation, skipOut, showText, delay));

		if(sceneId==(int)GS.ePlayVR)
		{
			LeanTween.value(gameObject, 1f, 0f, 0.25f).setOnUpdate((float val)=>{
				// The listener drops from 1 to 0 over 0.25 seconds; the coroutine's closing tween
				// raises it back to 1 after a 0.25 second delay.
				AudioListener.volume = val;
			});
		}
	}

	public bool IsShowing()
	{
		return m_isShowing;
	}

	//loading by scenename
	IEnumerator ILoadScene (string sceneName, bool skipAnimation, bool showText)
	{
		m_isShowing = true;
		if(!skipAnimation)
		{
			m_LoadingCurtainTween.ResetToBeginning();
			m_LoadingCurtainTween.gameObject.SetActive(true);
			m_LoadingText.SetActive(showText);
		}

		Application.LoadLevel(sceneName);

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		if(!skipAnimation)
		{
			yield return new WaitForSeconds(0.05f);
			m_LoadingText.SetActive(false);
			m_LoadingCurtainTween.PlayReverse();
			yield return new WaitForSeconds(0.3f);
			m_LoadingCurtainTween.gameObject.SetActive(false);
		}

		m_isShowing = false;
	}

	//this loads the scene
	IEnumerator ILoadScene (int sceneId, bool skipAnimation, bool skipOut, bool showText, float delay)
	{
		Analytics.CustomEvent("Scene"+sceneId, null);

		m_isShowing = true;
		if(!skipAnimation)
		{
			m_LoadingCurtainTween.gameObject.SetActive(true);
			m_LoadingCurtainTween.ignoreTimeScale = true;
			// With skipOut the tween's start is set to 1 and no fade-in plays, so the loading text
			// appears without the 0.4 second wait.
			if(skipOut)
			{
				m_LoadingCurtainTween.from = 1f;
				m_LoadingText.SetActive(showText);
			}
			else
			{
				m_LoadingCurtainTween.from = 0f;
				m_LoadingCurtainTween.PlayForward();
				// Real time, like the curtain, so a load started while paused still goes on.
				yield return new WaitForSecondsRealtime(0.4f);
				m_LoadingText.SetActive(showText);
			}
		}

		if(showText)
		{
			yield return new WaitForSecondsRealtime(0.04f);
		}

		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		if(delay>0f)
		{
			yield return new WaitForSeconds(delay);
		}

		Application.LoadLevel(sceneId);

		// Time is resumed so that the new scene, and the scaled waits below, run even if the load
		// began while paused.
		Time.timeScale = 1f;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		if(!skipAnimation)
		{
			yield return new WaitForSeconds(0.04f);

			m_LoadingText.SetActive(false);
			m_LoadingCurtainTween.from = 0f;
			// The fade-out runs on scaled time again, now that timeScale is 1.
			m_LoadingCurtainTween.ignoreTimeScale = false;
			m_LoadingCurtainTween.PlayReverse();
			yield return new WaitForSeconds(0.4f);
			m_LoadingCurtainTween.gameObject.SetActive(false);
		}

		m_isShowing = false;

		LeanTween.value(gameObject, AudioListener.volume, 1f, 0.25f).setOnUpdate((float val)=>{
			AudioListener.volume = val;
		}).setDelay(0.25f);
	}
}
