// Tests of the level scene's jobs, each from a fresh scene built by the example's own code.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	public LevelTests()
	{
		Engine.Reset();
		GameController.levelscores = (int[])GameController.fixedscores.Clone();
		GameController.totalFails = 0;
		LevelSelection_BikeMaster.SelectedLevel = SelectWorld_BM.selectedWorld = 1;
		Menu_BikeMaster.Is_Ai = Menu_BikeMaster.IsMultiPlayer = DailyChallangePage_BM.isDailyChalLevelPlaying = false;
		Level.Load();
	}

	static string Run(params string[] lines)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		foreach (var line in lines) Level.Do(line);
		return output.ToString();
	}

	static int Saved(string key) { return PlayerPrefs.GetInt(key, -1); }

	static string Text(string name) { return Level.Find(name).GetComponent<Text>().text; }

	[Fact]
	public void FinishingLevelOneOfWorldOneUnlocksLevelTwoAndPaysTheReward()
	{
		Run("finish 0 0 0", "wait 2");
		Assert.Equal(2, Saved("levelsUnlocked_WA"));
		Assert.Equal(2000, PlayerPrefManager.GET_COINS());
		Assert.Equal("Level Score :   1000", Text("LevelScore"));
		Assert.Equal("Cash Reward :   2000", Text("CashReward"));
		Assert.Equal("Total Score :   1000", Text("TotalScore"));
	}
}
