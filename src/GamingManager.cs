/*
 * Stores integer progress such as gold and best score under SaveGame keys. AddValue loads, adds
 * and saves, so a key that was never saved counts up from Load's default.
 */
using UnityEngine;
using BayatGames.SaveGameFree;

public class GamingManager : MonoBehaviour
{
	public static string gamingManagerTag = "GamingManager";
	public static string currencyIndenty = "currency";
	public static string scoreIndenty = "score";

	public int GetCurrency()
	{
		return SaveGame.Load<int>(currencyIndenty);
	}

	public int GetScore()
	{
		return SaveGame.Load<int>(scoreIndenty);
	}

	public void AddValue(string key, int amount)
	{
		SetValue(key, SaveGame.Load<int>(key) + amount);
	}

	public void SetValue(string key, int value)
	{
		SaveGame.Save(key, value);
	}
}
