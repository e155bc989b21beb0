/*
 * Singleton that holds the level and attacker tables, parsed from the JSON text assets
 * GDS/GameLevel and GDS/Attacker, and answers lookups by level number.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class GDSManager
{
	public static GDSManager Instance { get; } = new GDSManager();
	private List<GDGameLevel> gameLevels;
	private List<GDAttacker> attackers;

	/// <summary>
	/// Must run before any lookup, since lookups otherwise meet a null list; a missing asset makes
	/// the cast null and throws.
	/// </summary>
	public void LoadGDS()
	{
		gameLevels = JsonConvert.DeserializeObject<List<GDGameLevel>>((Resources.Load("GDS/GameLevel") as TextAsset).text);
		attackers = JsonConvert.DeserializeObject<List<GDAttacker>>((Resources.Load("GDS/Attacker") as TextAsset).text);
	}

	public bool IsAValidLevel(int level)
	{
		return gameLevels.Exists(conf => conf.level == level);
	}

	public GDGameLevel GetGameLevelConfigOfLevel(int level)
	{
		// Gives null if no row matches, and the first match if several do.
		return gameLevels.Find(conf => conf.level == level);
	}

	public List<GDAttacker> GetAttackerConfigOfLevel(int level)
	{
		return attackers.FindAll(conf => conf.level == level);
	}
}
