// Tests of the level scene, each from a fresh scene built by the example's own code.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds its own scene in the constructor, since xUnit makes a new instance per test.
/// </summary>
public class LevelTests
{
	readonly StringWriter output = new StringWriter();

	public LevelTests()
	{
		// Reset comes first so that Load's objects start from an empty scene. Static fields
		// outlive a test and are reset by hand, and levelscores gets a copy so a test's changes
		// never reach fixedscores.
		Engine.Reset();
		GameController.levelscores = (int[])GameController.fixedscores.Clone();
		GameController.totalFails = AllMenuController_BikeMaster.startwithPage = 0;
		LevelSelection_BikeMaster.SelectedLevel = SelectWorld_BM.selectedWorld = 1;
		Menu_BikeMaster.Is_Ai = Menu_BikeMaster.IsMultiPlayer = DailyChallangePage_BM.isDailyChalLevelPlaying = false;
		// Set before Load, so lines printed during the first frame, such as the ads line, are
		// captured.
		Console.SetOut(output);
		Level.Load();
		capture.Mee.Resetcapture();
	}

	static void Run(params string[] lines)
	{
		foreach (var line in lines) Level.Do(line);
	}

	/// <summary>
	/// -1 marks a key that is missing or holds no int.
	/// </summary>
	static int Saved(string key) { return PlayerPrefs.GetInt(key, -1); }

	static string Text(string name) { return Level.Find(name).GetComponent<Text>().text; }

	static bool Shown(string name) { return Level.Find(name).activeInHierarchy; }

	[Fact]
	public void FinishingLevelOneOfWorldOneUnlocksLevelTwoAndPaysTheReward()
	{
		GameController.levelscores[0] = 800;
		// Finishing at (10, 20, 0) puts the confetti clone at (7, 17, 0) and the third firework at
		// (10, 14, 0). The complete page is still hidden after 70 frames and shown after 80.
		Run("finish 10 20 0", "wait 1.4");
		Assert.False(Shown("LevelComplte_BikeMaster"));
		Assert.Equal(new Vector3(7, 17, 0), Level.Find("Confetti(Clone)").transform.position);
		Assert.Equal(new Vector3(10, 14, 0), Level.Find("Firework3(Clone)").transform.position);
		Run("wait 0.2");
		Assert.True(Shown("LevelComplte_BikeMaster"));
		Assert.Equal(1000, GameController.levelscores[0]);
		Assert.Equal(800, Saved("totalScore_BM"));
		Assert.Equal(2, Saved("levelsUnlocked_WA"));
		Assert.Equal(2000, PlayerPrefManager.GET_COINS());
		Assert.Equal("Level Score :   800", Text("LevelScore"));
		Assert.Equal("Cash Reward :   2000", Text("CashReward"));
		Assert.Equal("Total Score :   800", Text("TotalScore"));
	}

	[Theory]
	[InlineData(1, 2, 3, false, 3, 0)]
	[InlineData(1, 1, 1, true, 1, 1000)]
	[InlineData(1, 30, 30, false, 30, 0)]
	[InlineData(2, 4, 4, false, 5, 2000)]
	public void OnlyBeatingTheHighestUnlockedLevelUnlocksTheNext(int world, int level, int unlocked, bool daily, int unlockedAfter, int reward)
	{
		// Rows give world, level, unlocked, daily, unlocked after and reward. Beating level 2 with
		// 3 unlocked changes nothing, and daily level 1 pays 1000 but unlocks nothing. Level 30 of
		// 30 shows GameOver, and world 2 level 4 of 4 unlocks 5 and pays 2000.
		Run("set SelectWorld_BM.selectedWorld " + world, "set LevelSelection_BikeMaster.SelectedLevel " + level, "set DailyChallangePage_BM.isDailyChalLevelPlaying " + daily);
		PlayerPrefManager.setIntVal(world == 1 ? "levelsUnlocked_WA" : "levelsUnlocked_WB", unlocked);
		Run("finish 0 0 0");
		Assert.Equal(unlockedAfter, Saved(world == 1 ? "levelsUnlocked_WA" : "levelsUnlocked_WB"));
		Assert.Equal(unlockedAfter, Saved("levelsUnlocked_BM"));
		Assert.Equal(reward, PlayerPrefManager.GET_COINS());
		Assert.Equal(level == 30, Shown("GameOver"));
	}

	[Fact]
	public void EachFailCostsAHundredPointsDownToHalfTheBase()
	{
		Run("fail");
		Assert.True(Shown("ResumePage"));
		Assert.Equal(900, GameController.levelscores[0]);
		// Six fails would give 1000 - 600 = 400, but the level score stops at 500.
		Run("fail", "fail", "fail", "fail", "fail", "finish 0 0 0");
		Assert.Equal("Level Score :   500", Text("LevelScore"));
	}

	[Fact]
	public void FailCountWrapsAtFifteenAndTheFailPageStopsTheResumePage()
	{
		// Fourteen fails count up to 14. The fifteenth fail and the page click leave the count at
		// 0 with the fail page shown.
		for (int i = 0; i < 14; i++) Run("fail");
		Assert.Equal(14, GameController.totalFails);
		Run("fail", "click GameController ShowLevelFialPage");
		Assert.Equal(0, GameController.totalFails);
		Assert.True(Shown("LevelFail_BikeMaster"));
		// With both pages closed, a later fail and click show neither page.
		Level.Find("ResumePage").SetActive(false);
		Level.Find("LevelFail_BikeMaster").SetActive(false);
		Run("fail", "click GameController ShowLevelFialPage");
		Assert.False(Shown("ResumePage"));
		Assert.False(Shown("LevelFail_BikeMaster"));
	}

	[Fact]
	public void LosingAnAiRaceShowsTheResultAndEndsTheLevel()
	{
		// An AI race in world 3 with a fail: the result shows a loss, the opponent's frame is
		// scaled to 1.2, and no total score is saved.
		Run("set Menu_BikeMaster.Is_Ai true", "set SelectWorld_BM.selectedWorld 3", "fail", "wait 0.1", "finish 0 0 0");
		Assert.Equal("Lost", Text("PlayerText"));
		Assert.Equal("Winner", Text("OpponentText"));
		Assert.Equal(Vector3.one * 1.2f, Level.Find("OpponentFrame").transform.localScale);
		Assert.Equal(1000, GameController.levelscores[0]);
		Assert.False(PlayerPrefManager.hasKey("totalScore_BM"));
	}

	[Fact]
	public void WinningAMultiplayerRaceCountsUpThePrizeThenCreditsIt()
	{
		// After 1 second the prize text shows 500 and no coins are saved. By 2.1 seconds it reads
		// 1000 and the 1000 coins are credited.
		Run("set Menu_BikeMaster.IsMultiPlayer true", "set SelectWorld_BM.selectedWorld 3", "set ConnectingPlayers.AiName Rex", "finish 0 0 0", "wait 1");
		Assert.Equal("Winner", Text("PlayerText"));
		Assert.Equal("Lost", Text("OpponentText"));
		Assert.Equal("Rex", Text("OpponentName"));
		Assert.Same(MultiPlayerFinish.Instance.AllPics[1], MultiPlayerFinish.Instance.Opponent.sprite);
		Assert.Equal(Vector3.one * 1.2f, Level.Find("PlayerFrame").transform.localScale);
		Assert.Equal("500", Text("PrizeText"));
		Assert.False(PlayerPrefManager.hasKey("totalCoins_BM"));
		Run("wait 1.1");
		Assert.Equal("1000", Text("PrizeText"));
		Assert.Equal("1000", Text("CoinsText"));
		Assert.Equal(1000, PlayerPrefManager.GET_COINS());
	}

	[Fact]
	public void RematchNeedsTheEntryFeeAndTheStoreAndCloseButtonsWork()
	{
		// 499 coins fall short of the 500 fee in PayToPlay, so the store opens; with 500 it stays
		// closed.
		Run("set SelectWorld_BM.selectedWorld 3", "coins add 499", "click MultiPlayerFinish GotRematchRequest");
		Assert.True(Shown("StorePage_BM"));
		Level.Find("StorePage_BM").SetActive(false);
		Run("coins add 1", "click MultiPlayerFinish GotRematchRequest");
		Assert.False(Shown("StorePage_BM"));
		Run("click MultiPlayerFinish OpenStore");
		Assert.True(Shown("StorePage_BM"));
		Level.Find("MultiPlayerFinish").SetActive(true);
		Run("click MultiPlayerFinish Close");
		Assert.False(Shown("MultiPlayerFinish"));
	}

	[Theory]
	[InlineData("Home")]
	[InlineData("Rematch")]
	public void HomeAndRematchGoToTheMenusThirdPage(string button)
	{
		// Taken before the click, because the scene load destroys the button's object, and Find
		// would then throw.
		var rematch = Level.Find("RematchButton").GetComponent<Button>();
		Run("click MultiPlayerFinish " + button);
		Assert.Contains("scene: MENU_BIKEMASTER", output.ToString());
		Assert.Equal(3, AllMenuController_BikeMaster.startwithPage);
		// Rematch leaves the button not interactable; Home leaves it as it was.
		Assert.Equal(button == "Home", rematch.interactable);
	}

	[Fact]
	public void LevelButtonsShowLoadingReachTheAdsAndGoHome()
	{
		Assert.Contains("ads: would run the InGame actions", output.ToString());
		Assert.False(Shown("LoadingPage"));
		Run("fail", "click GameController ShowLoading", "click GameController moreGames");
		Assert.True(Shown("LoadingPage"));
		Assert.Contains("ads: would show more games", output.ToString());
		Run("click GameController GoHome");
		Assert.Contains("scene: MENU_BIKEMASTER", output.ToString());
		Assert.Equal(0, GameController.totalFails);
	}

	[Fact]
	public void CoinsAreAddedAndPaidOnlyWhenTheyCoverTheCost()
	{
		Assert.Equal(0, PlayerPrefManager.GET_COINS());
		Run("coins add 50");
		Assert.Equal("50", Text("CoinsStatus"));
		Run("coins pay 60", "coins pay 20");
		// Paying 60 out of 50 fails and keeps the balance; paying 20 succeeds and leaves 30.
		Assert.EndsWith("False\nTrue\n", output.ToString());
		Assert.Equal(30, PlayerPrefManager.GET_COINS());
	}

	[Fact]
	public void SavedValuesReadBackOrGiveTheirDefaults()
	{
		// With nothing saved, an int reads 1, a string reads "", and an array holds defaultSize
		// copies of defaultValue.
		Assert.Equal(1, PlayerPrefManager.getIntVal("a"));
		Assert.Equal("", PlayerPrefManager.getStrVal("a"));
		Assert.Equal(new[] { 7, 7 }, PlayerPrefManager.getIntArrayVal("a", 7, 2));
		PlayerPrefManager.setIntVal("a", 4);
		PlayerPrefManager.setStrVal("b", "x");
		PlayerPrefManager.setIntArrayVal("c", new[] { 3, 1 });
		Assert.Equal(4, PlayerPrefManager.getIntVal("a"));
		Assert.Equal("x", PlayerPrefManager.getStrVal("b"));
		Assert.Equal(new[] { 3, 1 }, PlayerPrefManager.getIntArrayVal("c"));
	}

	[Fact]
	public void OnlyTheDontDestroyObjectsOutliveASceneLoad()
	{
		Run("click GameController GoHome");
		// Only the DontDestroy objects remain, in the order Load made them.
		Assert.Equal(new[] { "SoundManager", "AdManager" }, Engine.objects.Select(o => o.name));
		SoundManager.obj.StopBgM();
		AdManager.instance.ShowMoreGames();
		Assert.EndsWith("sound: stop music\nads: would show more games\n", output.ToString());
	}

	[Fact]
	public void FailAndFinishStopTheMusicAndPlayTheirClips()
	{
		Run("fail");
		// A fail stops the music, plays the crash clip at half volume, then stops the engine.
		Assert.EndsWith("sound: stop music\nsound: play crash at 0.5\nsound: stop bike engine\n", output.ToString());
		Run("finish 0 0 0");
		Assert.Contains("sound: stop music\nsound: play race end at 1\nsound: play voice at 1\n", output.ToString());
	}

	/// <summary>A 14 x 8 screen whose quarters have the red values 0, 60 (top) and 120, 180 (bottom).</summary>
	static string Screenshot()
	{
		var pixels = new byte[14 * 8 * 4];
		for (int i = 0; i < 14 * 8; i++)
		{
			// i % 14 / 7 is 0 for columns 0-6 and 1 for columns 7-13. i / 14 / 4 is 0 for rows 0-3
			// and 1 for rows 4-7, and is doubled. For example, i = 78 (row 5, column 8) gives (1 +
			// 2) * 60 = 180.
			pixels[i * 4] = (byte)((i % 14 / 7 + i / 14 / 4 * 2) * 60);
			pixels[i * 4 + 3] = 255;
		}
		// The look command later overwrites this same file with the shown photo.
		var file = Path.GetTempFileName();
		using (var png = File.Create(file)) new StbImageWriteSharp.ImageWriter().WritePng(pixels, 14, 8, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
		return file;
	}

	[Fact]
	public void TheFirstSnapshotIsShownThenAllAreCleared()
	{
		var shot = Screenshot();
		// The wait lets the capture coroutine finish before the photo is shown and written back.
		Run("snap " + shot, "wait 1", "click showphotos ShowImage", "look " + shot);
		var shown = StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(shot), StbImageSharp.ColorComponents.RedGreenBlueAlpha);
		Assert.Equal((7, 4), (shown.Width, shown.Height));
		// The shown photo is 7 x 4, and its top row reads 120 for four pixels, then 180.
		Assert.Equal(new byte[] { 120, 120, 120, 120, 180, 180, 180 }, Enumerable.Range(0, 7).Select(x => shown.Data[x * 4]));
		Assert.All(capture.Photosarray, Assert.Null);
	}

	[Fact]
	public void OnlyTwoSnapshotsAreKeptUntilAReset()
	{
		var shot = Screenshot();
		Run("snap " + shot, "snap " + shot, "wait 1");
		// Two snaps fill two slots, and a third snap leaves slot 2 empty. After ShowImage, a new
		// snap fills slot 0 again.
		Assert.Equal(2, capture.Photosarray.Count(p => p != null));
		Run("snap " + shot, "wait 1");
		Assert.Null(capture.Photosarray[2]);
		Run("click showphotos ShowImage", "snap " + shot, "wait 1");
		Assert.NotNull(capture.Photosarray[0]);
	}
}
