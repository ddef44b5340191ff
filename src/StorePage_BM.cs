using UnityEngine;

/// <summary>
/// Coin store page.
/// </summary>
public class StorePage_BM : MonoBehaviour {

	public void Open()
	{
		gameObject.SetActive(true);
	}
}
