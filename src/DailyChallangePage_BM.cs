using UnityEngine;

/// <summary>
/// Set while a daily challenge level is played.
/// </summary>
public class DailyChallangePage_BM : MonoBehaviour {

	public static bool isDailyChalLevelPlaying;
}
