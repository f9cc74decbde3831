/*
 * Runs the win screen: on start it adds a coin reward to the saved total and shows it, and the
 * button handlers load the next scene. calculatePrizeFund works out the reward and counts
 * completions per level id.
 */
using UnityEngine;

public class WinScreenController : MonoBehaviour {

    public UIButton SaveButton;
    public UIButton RetryButton;
    public UIButton ExitButton;
    public UIButton LikeButton;
    public UILabel CoinLabel;

    private int prizeFund = 5;

    private int[] ChallengeMapsPrize = new int[] {15, 35, 50, 100, 200};


    void Start () 
	{

        Singleton<SceneTransitionManager>.Instance.SetCurtainColour(Color.black);
        // Must run before the coin update below, because it sets prizeFund.
        calculatePrizeFund();


        SaveButton.isEnabled = false;
        LikeButton.isEnabled = false;


        int coins = PlayerPrefs.GetInt("Coins");
        PlayerPrefs.SetInt("Coins", coins + prizeFund);
        CoinLabel.text = prizeFund.ToString();
        prizeFund = 5;

    }

    void calculatePrizeFund()
    {
        string levelId = Singleton<GameManager>.Instance.levelId;
        int completedTimes = PlayerPrefs.GetInt(levelId, 0);
        // The count is read before it is incremented, so completedTimes is 0 only on the first
        // finish.
        PlayerPrefs.SetInt(levelId, completedTimes + 1);
        prizeFund = 5;

        // Reward first-time finish and challenge reward
        if (completedTimes > 0) 
        {
            prizeFund = 0;
            return;
        }

        if (levelId.Contains("Challenge_")) 
        {
            // Uses the text between the first and second underscore as an index: "Challenge_2"
            // gives ChallengeMapsPrize[2], which is 50.
            prizeFund = ChallengeMapsPrize[int.Parse(levelId.Split(new char[]{'_'})[1])];
        }
    }

    public void SaveButtonSelected()
    {


        
    }


    public void RetryButtonSelected()
    {

        Singleton<SceneTransitionManager>.Instance.LoadScene(GameScene.GameMap);



    }

    public void ExitButtonSelected()
    {
        // From editor play this returns to the custom levels list, otherwise to level select.
        if (Singleton<GameManager>.Instance.inEditorMode)
        {
            Singleton<SceneTransitionManager>.Instance.LoadScene(GameScene.CustomLevels);
        }
        else
        {
            Singleton<SceneTransitionManager>.Instance.LoadScene(GameScene.LevelSelect);
        }
	}
	
    public void LikeButtonSelected()
    {

    }
}
