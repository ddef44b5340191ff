/*
 * Runs the end of a single race. Callers use NotifyLevelFail or NotifyLevelComplete, which raise
 * static events that the enabled controller handles in levelFailed or levelCompleted. In normal
 * play a fail opens the resume page and lowers that level's score, while in AI races it ends the
 * match as a loss. A completion either closes a multiplayer match, or banks the level score,
 * unlocks the next level, plays effects and shows a summary with its cash reward. The static
 * isLevelCompleted flag, set by StopCamera, means only the first end result of a race is handled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	public delegate void LevelFail();
	public static event LevelFail levelFailEvent;
	
	public delegate void LevelComplete();
	public static event LevelComplete levelCompleteEvent;
	
    public Levelfail levelFailRef;
	public LevelComplte_BikeMaster lvlCompleteScriptRef;
    public Pause_BikeMaster pauseScriptRef;
	public SkipLevel_BM skipLvlRef;
    public oneTimeShare ShareLevelUnlockRef;
    public MultiPlayerFinish multiPlayerFinishRef;
    public ResumePage _resumepage;
    public LevelFail_BikeMaster _levelfailpage;


   
    /// <summary>
    /// Full score per level, indexed by level number minus one: 30 entries from 1000 to 15500 in
    /// steps of 500. levelscores starts equal and holds what is actually earned; fails lower it and
    /// completion resets it to this table.
    /// </summary>
    public static int[] fixedscores = new int[] {1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000, 5500, 6000, 6500, 7000 ,7500,8000,8500,9000,9500,10000,10500, 11000, 11500, 12000, 12500, 13000, 13500, 14000, 14500, 15000, 15500};
    public static int[] levelscores = new int[] { 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000, 5500, 6000, 6500, 7000, 7500, 8000, 8500, 9000, 9500, 10000, 10500, 11000, 11500, 12000, 12500, 13000, 13500, 14000, 14500, 15000, 15500 };
    public static int starsCollected = 0;
    public static Vector3 savepoint = Vector3.one;
    public static int totalFails = 0;
    public static int TotalScore = 0;
    /// <summary>
    /// Kept as text and parsed by DisplaySummary when coins are paid, so it must stay a plain
    /// integer string.
    /// </summary>
    public static string WonedReward = "0";

    public GameObject GameOver;
    public GameObject LoadingPage;
    int flips;
    /// <summary>
    /// Set once a race ends, win or loss, so later fail or complete signals in that race are
    /// ignored. OnEnable clears it.
    /// </summary>
    public static bool isLevelCompleted = false;

	public Text[] summaryTxts;
	private int LvlScore;
    public static GameController Instance;

    /// <summary>
    /// Makes the fail page open only once, and stops the resume page from opening after it.
    /// </summary>
    private bool isLevelFail;
    void Start () {
        LoadingPage.SetActive(false);
        WonedReward ="0";
        Instance = this;
        isLevelFail = false;

        if (AdManager.instance)
        {
            AdManager.instance.RunActions(AdManager.PageType.InGame);
        }
    }
    void OnApplicationPause()
    {
    }

    void OnEnable()
    {
        
        // Removing these handlers in OnDisable keeps a disabled or destroyed controller from
        // receiving the static events.
        levelFailEvent += levelFailed;
		levelCompleteEvent += levelCompleted;
		isLevelCompleted = false;
        
    }

    void OnDisable()
    {
        levelFailEvent -= levelFailed;
		levelCompleteEvent -= levelCompleted;
    }


    public void ShowResumePage()
    {
        if (isLevelFail == false)
        {
                   _resumepage.Open();
        }
        
    }

    public void ShowLevelFialPage()
    {
        if (isLevelFail == false)
        {
            isLevelFail = true;
            _levelfailpage.Open();
        }
        
    }

    public void ShowLoading()
    {
        LoadingPage.SetActive(true);
    }


    void levelFailed()
	{
        Debug.Log("-- level failed "+LevelSelection_BikeMaster.SelectedLevel);
        
        if (SoundManager.obj)
        {
            SoundManager.obj.StopBgM();
            SoundManager.obj.PlaySource1Clip(1, 0.5f);
            SoundManager.obj.stopBikeSound();
        }

        // Against the AI a fall ends the match as a loss, and the return skips the score penalty
        // below.
        if (!Menu_BikeMaster.Is_Ai)
        {
            ShowResumePage();
        }
        else
        {
            LevelFailed();
            return;
        }
        // Each fail in normal play costs 100 points, clamped between half and all of the fixed
        // score. Example: level 3 starts at 2000, so fails give 1900, 1800, and so on down to
        // 1000.
        levelscores[LevelSelection_BikeMaster.SelectedLevel - 1] -= 100;
        levelscores[LevelSelection_BikeMaster.SelectedLevel - 1] = Mathf.Clamp(levelscores[LevelSelection_BikeMaster.SelectedLevel - 1], fixedscores[LevelSelection_BikeMaster.SelectedLevel - 1] / 2, fixedscores[LevelSelection_BikeMaster.SelectedLevel - 1]);
        totalFails++;
        // The counter wraps back to 0 once it reaches 15.
        if (totalFails >= 15)
        {
            totalFails = 0;
        }
	}


    void failRunActions()
    {

    }

    public void LevelFailed()
    {
        // Returns early if the race already ended, so a loss cannot follow a win.
        if (isLevelCompleted)
            return;
        if (SoundManager.obj)
        {
            SoundManager.obj.StopBgM();
            SoundManager.obj.PlaySource1Clip(0, 1f);
        }
        if (SoundManager.obj)
            SoundManager.obj.PlaySource3Clip(0,0, " no char sound");
        StopCamera();

        MultiPlayerFinish(false);

    }

	
    public void levelCompleted()
    {
        if (isLevelCompleted)
            return;
        if (SoundManager.obj)
        {
            SoundManager.obj.StopBgM();
            SoundManager.obj.PlaySource1Clip(0, 1f);
        }
      
        if (SoundManager.obj)
            SoundManager.obj.PlaySource3Clip(0, 0, " no char sound");

        StopCamera();

        // Multiplayer wins show the finish panel and skip scoring, unlocking and the summary.
        if (Menu_BikeMaster.IsMultiPlayer)
        {
            MultiPlayerFinish(true);
            return;
        }

        Debug.Log("lvcompleted......");
        // Takes this race's score, then restores the level's entry to full for the next attempt.
        LvlScore = levelscores[LevelSelection_BikeMaster.SelectedLevel - 1];
        levelscores[LevelSelection_BikeMaster.SelectedLevel - 1] = fixedscores[LevelSelection_BikeMaster.SelectedLevel - 1];
        TotalScore = PlayerPrefManager.getIntVal(PlayerPrefManager.totalScore, 0);
        TotalScore += LvlScore;
        PlayerPrefManager.setIntVal(PlayerPrefManager.totalScore, TotalScore);
        lvlCompleteScriptRef.Invoke("Open", 1.5f);

        // Must run before DisplaySummary, because it sets the WonedReward that the summary shows
        // and pays.
        UnlockNextLevel();
        StartCoroutine(showLevelCompAnim());

        Debug.Log("--- totalLevelUnlocked" + PlayerPrefManager.getIntVal(PlayerPrefManager.levelsUnlocked, 1));

        // Finishing the last level of world one also shows the game-over object.
        if (LevelSelection_BikeMaster.SelectedLevel == CreateLevelButtons_BM.totalLevelsInGameW1)
        {
            GameOver.SetActive(true);
        }

        DisplaySummary();
    }



    public void UnlockNextLevel()
    {
        // Starts from the shared unlock count. For worlds 1 and 2 it switches to that world's own
        // count and level total.
        int tmp = PlayerPrefManager.getIntVal(PlayerPrefManager.levelsUnlocked, 1);

        if(SelectWorld_BM.selectedWorld == 1)
       {

            tmp = PlayerPrefManager.getIntVal(PlayerPrefManager.levels_Wa_Unlocked, 1);
            CreateLevelButtons_BM.totalLevelsInGame = CreateLevelButtons_BM.totalLevelsInGameW1;
        }
        else if(SelectWorld_BM.selectedWorld == 2)
        {
            tmp = PlayerPrefManager.getIntVal(PlayerPrefManager.levels_Wb_Unlocked, 1);
            CreateLevelButtons_BM.totalLevelsInGame = CreateLevelButtons_BM.totalLevelsInGameW2;
        }


        // Unlocks only when the finished level is the highest unlocked, is not the world's last,
        // and is not a daily challenge. Example: with 4 of 30 unlocked, finishing level 4 saves 5
        // and pays 2000, while replaying level 2 keeps 4 and leaves the reward at 0.
        if (tmp == LevelSelection_BikeMaster.SelectedLevel && tmp < CreateLevelButtons_BM.totalLevelsInGame && !DailyChallangePage_BM.isDailyChalLevelPlaying)
        {
            ++tmp;
            WonedReward = "2000";
        }
        
        Debug.Log("lvl unlocked"+tmp);


        // The count goes to the shared key and also to the current world's key.
        PlayerPrefManager.setIntVal(PlayerPrefManager.levelsUnlocked,tmp);


             if(SelectWorld_BM.selectedWorld == 1)
        {
            PlayerPrefManager.setIntVal(PlayerPrefManager.levels_Wa_Unlocked, tmp);
        }
        else if(SelectWorld_BM.selectedWorld == 2)
        {
            PlayerPrefManager.setIntVal(PlayerPrefManager.levels_Wb_Unlocked, tmp);
        }

        // A daily challenge level pays 1000 and unlocks nothing.
        if (DailyChallangePage_BM.isDailyChalLevelPlaying)
        {
            WonedReward = "1000";
        }

    }

    void DisplaySummary()
	{
		summaryTxts[0].text =  "Level Score :   " + LvlScore;
		summaryTxts[1].text =  "Cash Reward :   " + WonedReward;
		// Reads the stored total, which levelCompleted has already raised by this race's score.
		summaryTxts[2].text =  "Total Score :   " + PlayerPrefManager.getIntVal(PlayerPrefManager.totalScore,0);
        TotalScore = Mathf.Clamp(TotalScore, 0, 100090);
        PlayerPrefManager.ADDCOINS(int.Parse(WonedReward));
	}





    void StopCamera()
    {
        isLevelCompleted = true;
    }



    public static void NotifyLevelFail()
	{
        Debug.Log("Notifying level fail..");
        if (!isLevelCompleted)
        {
           
            levelFailEvent();
        }
		
	}

    static Vector3 lcEffectsPos = Vector3.zero;
	public static void NotifyLevelComplete(Vector3 position)
	{
        // Stores the celebration anchor 6 units below the given point for showLevelCompAnim.
        lcEffectsPos = position + new Vector3(0, -6, 0);
        Debug.Log("pos to celebrate");
        levelCompleteEvent();
	}

    float[] xpos = new float[] { 3f, 1.5f, 0, 3, 1.5f, 0 };
    private IEnumerator showLevelCompAnim()
    {

        GameObject eff = Instantiate(GameEffectsControler.instance.particleSystems[0]);
        // The first effect sits 3 units left of and 3 above the anchor. The three end effects
        // follow at 3, 1.5 and 0 units left, half a second apart.
        eff.transform.position = lcEffectsPos - new Vector3(xpos[0], -3, 0);
        for (int i = 0; i < 3; i++)
        {
            eff = Instantiate(GameEffectsControler.instance.EndParticleEffects[i]);
            eff.transform.position = lcEffectsPos - new Vector3(xpos[i], 0, 0);
            yield return new WaitForSeconds(.5f);

        }
    }

    public void moreGames()
    {
       AdManager.instance.ShowMoreGames();
    }

    public void GoHome()
    {
        loading.LoadTheLevel("MENU_BIKEMASTER");
        totalFails = 0;
    }

    public void MultiPlayerFinish(bool isWin)
    {
        multiPlayerFinishRef.Open(isWin);
    }

}
