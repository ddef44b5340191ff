using UnityEngine;

/// <summary>
/// Level fail page.
/// </summary>
public class LevelFail_BikeMaster : MonoBehaviour {

	public void Open()
	{
		gameObject.SetActive(true);
	}
}
