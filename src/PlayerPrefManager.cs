/*
 * Wraps Unity PlayerPrefs in static helpers and holds the key names for saved progress, settings
 * and the coin balance. Every coin change goes through GET_COINS and SET_COINS, which read and
 * write one integer stored under totalCoinsHave.
 */
using UnityEngine;

public class PlayerPrefManager : MonoBehaviour
{

    /// <summary>
    /// These are the stored key strings, so renaming one leaves values saved under the old name
    /// unread.
    /// </summary>
    public static string levelsUnlocked = "levelsUnlocked_BM", levels_Wa_Unlocked = "levelsUnlocked_WA" , levels_Wb_Unlocked= "levelsUnlocked_WB", bikesUnlocked = "bikesUnlocked_BM", shirtsUnlocked = "shirtsUnlocked_BM", pantsUnlocked = "pantsUnlocked_BM",
        helmetsUnlocked = "helmetsUnlocked_BM", totalPacksUnlocked = "totalPacksUnlocked_BM", totalCoinsHave = "totalCoins_BM",
        musicKEY = "musicKey_BM", soundsKey = "soundsKey_BM", authenticationAsked = "authenticationAsked",
        rated = "rated_BM", liked = "liked_BM", shared = "shared_BM", levelCash = "levelCashWin_BM", bikesAlreadyUnlocked = "bikesAlreadyUnlocked_BM",
        dailyCTime = "dailyCTime_BM", dailyCoins = "RDailyCoins",totalScore = "totalScore_BM", Last_UserName = "lastusername", Editor_levelsplayed = "Editor_levelsplayed",
        AllbikesDone = "AllbikesDone";

    public void Start()
    {
        
    }

    public static void setIntVal(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
    }

	/// <summary>
	/// A missing key returns 1 unless another default is passed.
	/// </summary>
	public static int getIntVal(string key, int defaultVal = 1)
	{
		return PlayerPrefs.GetInt(key, defaultVal);
	}

    public static bool hasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void setIntArrayVal(string key, int[] values)
    {
        // Array storage is delegated to PlayerPrefsX.
        PlayerPrefsX.SetIntArray(key, values);
    }

    public static int[] getIntArrayVal(string key, int defVal = 0, int defSize = 0)
    {
        return PlayerPrefsX.GetIntArray(key, defVal ,defSize );
    }


    public static void setStrVal(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
    }

    public static string getStrVal(string key, string defaultVal = "")
    {
        return PlayerPrefs.GetString(key, defaultVal);
    }

    static void init()
    {
        // Writes a zero balance the first time, so GET_COINS never falls back to its default of 1.
        if (!PlayerPrefs.HasKey(PlayerPrefManager.totalCoinsHave))
        {
            PlayerPrefs.SetInt(PlayerPrefManager.totalCoinsHave, 0);
        }
    }


    public static void ADDCOINS(int coins)
    {
        // Reads, adds and writes back, then refreshes the on-screen coin counter if one exists.
        int currCoins = GET_COINS();
        currCoins += coins;
        SET_COINS(currCoins);
        if (CoinsStatus.mee)
        {
            CoinsStatus.mee.updateCoins();
        }
    }

    public static bool CHECK_AND_DEDUCTCOINS(int coins)
    {
        int currCoins = GET_COINS();
        // Deducts only when the balance covers the cost, and an equal cost leaves 0. Example: with
        // a balance of 300, a cost of 500 returns false and changes nothing.
        if (coins <= currCoins)
        {
            currCoins -= coins;
            SET_COINS(currCoins);
            return true;
        }
        return false;
    }

    public static int GET_COINS()
    {
        init();
        return PlayerPrefs.GetInt(PlayerPrefManager.totalCoinsHave, 1);
    }

    static void SET_COINS(int coins)
    {
        PlayerPrefs.SetInt(PlayerPrefManager.totalCoinsHave, coins);

    }



}
