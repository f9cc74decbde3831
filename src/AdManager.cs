/*
 * Shows ads through Unity Ads and logs analytics events around them. Start initializes the ad
 * service, and ShowAd and ShowAdThenMove each log a StartAd event and then show the default
 * placement with a result callback. When ShowAd's ad finishes, VideoComplete logs WatchedAd and
 * adds 50 coins through CurrencyEditorManager. ShowAdThenMove instead adds 50 to the Coins
 * PlayerPrefs value directly, then loads the stored scene whether the ad finished, failed or was
 * skipped.
 */
using UnityEngine;

using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {

    int scene;

    string uniqueUserId = "player@studio.example";
    string appKey = "YOUR_APP_KEY";


	void Start () {
		Advertisement.Initialize("YOUR_GAME_ID");
	}

    public bool HasAdAvailable()
    {
        return true;
    }

	public void ShowAd()
	{
        Analytics.CustomEvent ("StartAd", null);
		bool resultBool = true;
		var options = new ShowOptions ();
		
		options.resultCallback = result => {
	        switch (result)
			{
				case ShowResult.Finished:
					VideoComplete ();
					resultBool = true;
					break;
				case ShowResult.Failed:
					resultBool = false;
					break;
				case ShowResult.Skipped:
					break;
			}
			
		};
		
		Advertisement.Show(null, options);
	}



    public void ShowAdThenMove(int toScene)
    {
        // Kept in a field rather than captured as a local, so a second call before the first ad
        // closes makes both callbacks load the later scene.
        scene = toScene;
        Analytics.CustomEvent("StartAd", null);
        bool resultBool = true;
        var options = new ShowOptions();

        options.resultCallback = result => {
            switch (result)
            {
                case ShowResult.Finished:
                    Analytics.CustomEvent("WatchedAd", null);
                    int coins = PlayerPrefs.GetInt("Coins");
                    PlayerPrefs.SetInt("Coins",coins + 50);
                    resultBool = true;
                    break;
                case ShowResult.Failed:
                    resultBool = false;
                    break;
                case ShowResult.Skipped:
                    break;
            }
            SceneTransitionManager.Instance.LoadScene(scene, false, false, true, 0);

        };

        Advertisement.Show(null, options);
    }


    // Analyitics
	public void VideoComplete()
	{
		Analytics.CustomEvent ("WatchedAd", null);
        CurrencyEditorManager.Instance.AddRemoveCoins(50);
    }
}
