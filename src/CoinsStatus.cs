/*
 * Shows the saved coin balance: Awake publishes the instance in mee, and updateCoins copies
 * PlayerPrefManager's count into coinsText.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On-screen coin balance.
/// </summary>
public class CoinsStatus : MonoBehaviour {

	public static CoinsStatus mee;
	public Text coinsText;

	void Awake()
	{
		mee = this;
	}

	public void updateCoins()
	{
		coinsText.text = PlayerPrefManager.GET_COINS().ToString();
	}
}
