using UnityEngine;

/// <summary>
/// Menu page to open when the menu scene loads.
/// </summary>
public class AllMenuController_BikeMaster : MonoBehaviour {

	public static int startwithPage;
}
