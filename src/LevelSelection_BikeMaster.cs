using UnityEngine;

/// <summary>
/// Level chosen on the level selection screen.
/// </summary>
public class LevelSelection_BikeMaster : MonoBehaviour {

	public static int SelectedLevel = 1;
}
