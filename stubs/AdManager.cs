// Stand-in for the ad service: it shows no ads and reaches no network, it prints what it would show.
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public enum PageType { InGame }

	public static AdManager instance;

	void Awake()
	{
		instance = this;
	}

	public void RunActions(PageType page)
	{
		Debug.Log("ads: would run the " + page + " actions");
	}

	public void ShowMoreGames()
	{
		Debug.Log("ads: would show more games");
	}
}
