using UnityEngine;

/// <summary>
/// Player and opponent of a multiplayer race.
/// </summary>
public class ConnectingPlayers : MonoBehaviour {

	public static string Player_Name = "Player", AiName = "Opponent";
	public static int PlayerPicNo = 0, AiProfilePicNo = 1;
}
