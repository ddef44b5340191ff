using UnityEngine;

/// <summary>
/// Entry fee of each multiplayer world, from world 3 on.
/// </summary>
public class SelectMultiPlayerWorld : MonoBehaviour {

	public static int[] PayToPlay = new int[] { 500 };
}
