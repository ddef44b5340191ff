using UnityEngine;

/// <summary>
/// Level complete page.
/// </summary>
public class LevelComplte_BikeMaster : MonoBehaviour {

	public void Open()
	{
		gameObject.SetActive(true);
	}
}
