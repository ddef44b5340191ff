using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads another scene.
/// </summary>
public class loading : MonoBehaviour {

	public static void LoadTheLevel(string level)
	{
		SceneManager.LoadScene(level);
	}
}
