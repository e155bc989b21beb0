// Plays the game in place of Unity: it builds the scene and its prefabs in code, plays collisions and runs the engine loop.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Program
{
	/// <summary>
	/// Builds a fresh scene on each call: Engine.Clear empties the scene and resets time, while the
	/// prefab registry keeps its entries and each Register overwrites its path. Registered prefabs
	/// leave the scene, so tag searches never return them and they are reached only through
	/// Resources.Load.
	/// </summary>
	public static LevelManager LoadScene()
	{
		Engine.Clear();
		Resources.Register("Prefabs/Explosion", new GameObject("Explosion") { tag = "Explosion" });
		GameObject missile = new GameObject("Missile") { tag = "Missile", layer = EnemyControl.missileLayer };
		missile.AddComponent<MissileControl>();
		missile.AddComponent<SmartMissile2D>().TargetTag = "Player";
		Resources.Register("Prefabs/Missile", missile);
		GameObject attacker = new GameObject("Attacker1") { tag = "Enemy", layer = EnemyControl.enemyLayer };
		attacker.AddComponent<EnemyControl>();
		Resources.Register("Prefabs/Attacker1", attacker);
		// Named Player because EnemyManager.Start finds its target with GameObject.Find("Player"),
		// and Play and Main look the player up the same way.
		new GameObject("Player") { tag = "Player", layer = CharacterControl.playerLayer }.AddComponent<CharacterControl>();
		new GameObject("GamingManager") { tag = GamingManager.gamingManagerTag }.AddComponent<GamingManager>();
		EnemyManager enemyManager = new GameObject("EnemyManager") { tag = EnemyManager.enemyManagerTag }.AddComponent<EnemyManager>();
		Child("SpawnPoint", new GameObject("SpawnPoints") { tag = "enemySpawnPoint" });
		new GameObject("ShareButton") { tag = "shareBtn" };
		LevelManager level = new GameObject("LevelManager").AddComponent<LevelManager>();
		level.launcherManager = new GameObject("LauncherManager").AddComponent<LauncherManager>();
		level.launcherManager.launchers = new List<Launcher>();
		// Four launchers at x 0 to 3 and y 9; each missile spawns at the position of the launcher
		// that fires it.
		for (int i = 0; i < 4; ++i)
		{
			level.launcherManager.launchers.Add(Child("Launcher", level.launcherManager.gameObject).AddComponent<Launcher>());
			level.launcherManager.launchers[i].transform.position = new Vector3(i, 9f, 0f);
		}
		level.weaponsManager = new GameObject("WeaponsManager").AddComponent<WeaponsManager>();
		level.buttonBlocker = Child("ButtonBlocker", level.gameObject);
		level.gameOverPopup = Child("GameOverPopup", level.gameObject);
		level.ratingPopup = Child("RatingPopup", level.gameObject);
		// Every public field of type Text gets its own child label, named after the field and
		// showing "0".
		foreach (FieldInfo field in typeof(LevelManager).GetFields())
		{
			if (field.FieldType == typeof(Text))
			{
				field.SetValue(level, Label(Child(field.Name, level.gameObject)));
			}
		}
		// These four labels are found by tag rather than by field. As children of the popup, they
		// are found only while the popup is active.
		foreach (string tag in new string[] { "timetext", "killtext", "missileCollisiontext", "Text Score Amount" })
		{
			Label(Child(tag, level.gameOverPopup)).gameObject.tag = tag;
		}
		level.gameOverPopup.SetActive(false);
		level.ratingPopup.SetActive(false);
		enemyManager.levelManager = level;
		return level;
	}

	private static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	private static Text Label(GameObject obj)
	{
		Text label = obj.AddComponent<Text>();
		label.text = "0";
		return label;
	}

	/// <summary>
	/// The engine has no physics, so a hit is two messages: every component of each object gets
	/// OnCollisionEnter2D with a Collision2D naming the other object.
	/// </summary>
	public static void Collide(GameObject a, GameObject b)
	{
		a.SendMessage("OnCollisionEnter2D", new Collision2D(b, new Collider2D { gameObject = b }));
		b.SendMessage("OnCollisionEnter2D", new Collision2D(a, new Collider2D { gameObject = a }));
	}

	/// <summary>
	/// Returns the text of the first active object with that tag; with none active,
	/// FindGameObjectWithTag gives null and this line throws.
	/// </summary>
	public static string Shown(string tag)
	{
		return GameObject.FindGameObjectWithTag(tag).GetComponent<Text>().text;
	}

	private static void Play(LevelManager level, int seconds)
	{
		// Fixed steps are 0.02 s, so 50 steps make a second: 600 seconds is 30000 steps, cut short
		// as soon as the game-over popup shows.
		for (int step = 1; step <= seconds * 50 && !level.gameOverPopup.activeSelf; ++step)
		{
			Engine.Step();
			if (step % 50 == 0)
			{
				Console.WriteLine($"{level.timeCounter.text} gold {level.currency.text} kills {level.killScore.text} missile hits {level.missionCollisionScore.text}");
				GameObject[] missiles = GameObject.FindGameObjectsWithTag("Missile");
				GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
				// Once a second, with four or more missiles alive, this forces a
				// missile-on-missile hit, a hit on the player, and a hit on an enemy or, with no
				// enemy, on the player.
				if (missiles.Length > 3)
				{
					Collide(missiles[0], missiles[1]);
					Collide(missiles[2], GameObject.Find("Player"));
					Collide(missiles[3], enemy != null ? enemy : GameObject.Find("Player"));
				}
			}
		}
	}

	public static void Main()
	{
		LevelManager level = LoadScene();
		// One step first, so every Start has run before the opening values are printed.
		Engine.Step();
		Console.WriteLine($"Start: gold {level.currency.text}, shield {level.shieldPriceText.text}, share {level.shareRewardText.text}, purchase {level.purchaseRewradText.text}, shield blocked {level.buttonBlocker.activeSelf}");
		Play(level, 600);
		Console.WriteLine($"Game over: time {Shown("timetext")}, kills {Shown("killtext")}, missile hits {Shown("missileCollisiontext")}, score {Shown("Text Score Amount")}, gold {level.addGoldText.text}, rating {level.ratingPopup.activeSelf}");
		level.Resume();
		Console.WriteLine($"Resume: popup {level.gameOverPopup.activeSelf}");
		Play(level, 2);
		Console.WriteLine($"Buy shield: {level.BuyShield()}, gold {level.currency.text}");
		// Looked up before sharing, since Find skips inactive objects and ShareScreen can hide the
		// button.
		GameObject shareButton = GameObject.FindGameObjectWithTag("shareBtn");
		level.ShareScreen();
		Console.WriteLine($"Share: gold {level.currency.text}, share button {shareButton.activeSelf}");
		level.PurchaseReward();
		Console.WriteLine($"Purchase reward: gold {level.currency.text}");
	}
}
