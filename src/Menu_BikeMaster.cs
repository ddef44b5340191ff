using UnityEngine;

/// <summary>
/// Race mode chosen on the menu.
/// </summary>
public class Menu_BikeMaster : MonoBehaviour {

	public static bool Is_Ai, IsMultiPlayer;
}
