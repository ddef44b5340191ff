// Stand-in for PlayerPrefsX, a third-party PlayerPrefs extension that is not served: int arrays
// stored through PlayerPrefs as comma-separated strings.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, string.Join(",", intArray));
	}

	/// <summary>A missing key gives defaultSize items of defaultValue.</summary>
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if (!PlayerPrefs.HasKey(key)) return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
		return PlayerPrefs.GetString(key, "").Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
	}
}
