using UnityEngine;

/// <summary>
/// Level counts of the level selection screen; the score tables hold 30 levels.
/// </summary>
public class CreateLevelButtons_BM : MonoBehaviour {

	public static int totalLevelsInGame = 30, totalLevelsInGameW1 = 30, totalLevelsInGameW2 = 30;
}
