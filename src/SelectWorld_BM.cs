using UnityEngine;

/// <summary>
/// World chosen on the world screen; multiplayer worlds start at 3.
/// </summary>
public class SelectWorld_BM : MonoBehaviour {

	public static int selectedWorld = 1;
}
