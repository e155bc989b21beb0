/*
 * Each test seeds saved gold, best score and the rated flag, rebuilds the scene through
 * Program.LoadScene and plays one step. It then advances fixed steps and checks the shown texts,
 * saved values and active objects. Run plays 50 steps per simulated second and then returns the
 * active objects carrying a tag, so Run(0, tag) only queries. Hits are forced with
 * Program.Collide. The scene, Time and the Saves folder are static and shared, so each StartGame
 * overwrites the three seeded keys and clears the scene.
 */
using System;
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree;
using UnityEngine;
using Xunit;

public class GameTests
{
	private static LevelManager StartGame(int gold, int bestScore, bool rated)
	{
		SaveGame.Save(GamingManager.currencyIndenty, gold);
		SaveGame.Save(GamingManager.scoreIndenty, bestScore);
		SaveGame.Save(LevelManager.ratedId, rated);
		LevelManager level = Program.LoadScene();
		Engine.Step();
		return level;
	}

	private static GameObject[] Run(double seconds, string tag)
	{
		// A fractional count rounds up through the comparison: 1.5 seconds runs i from 0 to 74,
		// which is 75 steps.
		for (int i = 0; i < seconds * 50; ++i)
		{
			Engine.Step();
		}
		return GameObject.FindGameObjectsWithTag(tag);
	}

	[Fact]
	public void StartShowsShopAndBlocksShield()
	{
		LevelManager level = StartGame(0, 0, false);
		Assert.Equal("0 500 +500 2500 True", $"{level.currency.text} {level.shieldPriceText.text} {level.shareRewardText.text} {level.purchaseRewradText.text} {level.buttonBlocker.activeSelf}");
	}

	[Fact]
	public void RoundsFireFromChosenLaunchersAndAdvanceLevels()
	{
		LevelManager level = StartGame(0, 0, false);
		GameObject[] missiles = Run(1.5, "Missile");
		Assert.Equal("00:02 2 0", $"{level.timeCounter.text} {level.launcherManager.GetSelectedLaunchers().Count} {Run(0, "Enemy").Length}");
		// Launcher.Fire spawns at its own position, so each missile must sit on a chosen launcher.
		Assert.All(missiles, m => Assert.Contains(level.launcherManager.GetSelectedLaunchers(), l => l.transform.position == m.transform.position));
		Assert.Single(Run(1, "Enemy"));
		Run(3, "");
		Assert.Equal(3, level.launcherManager.GetSelectedLaunchers().Count);
		int fired = Run(4, "Missile").Length;
		Assert.True(Run(1, "Missile").Length > fired);
	}

	[Fact]
	public void MissileHitsDamageKillCountAndFollowTarget()
	{
		LevelManager level = StartGame(0, 0, false);
		GameObject[] missiles = Run(4.5, "Missile");
		Program.Collide(missiles[0], GameObject.Find("Player"));
		Program.Collide(missiles[1], missiles[2]);
		for (int i = 3; i < 6; ++i)
		{
			Assert.Equal("0", level.killScore.text);
			Program.Collide(missiles[i], Run(0, "Enemy")[0]);
		}
		Assert.Equal("90 2 1 0 7", $"{GameObject.Find("Player").GetComponent<CharacterControl>().health} {level.missionCollisionScore.text} {level.killScore.text} {Run(0, "Enemy").Length} {Run(0, "Explosion").Length}");
		Assert.Equal(missiles.Length - 6, Run(0, "Missile").Length);
		Assert.Equal(6, Run(0, "Explosion").Count(e => e.transform.rotation.eulerAngles.x == 45f));
		GameObject.FindGameObjectWithTag(EnemyManager.enemyManagerTag).GetComponent<EnemyManager>().SetTarget(level.gameObject);
		// Checks that live missiles take the new target's tag, which is null for the untagged
		// LevelManager object.
		Assert.All(Run(0, "Missile"), m => Assert.Null(m.GetComponent<SmartMissile2D>().TargetTag));
	}

	[Theory]
	[InlineData(false, 0, 68)]
	[InlineData(true, 1000, 1000)]
	public void GameOverShowsRoundPaysGoldAndReports(bool rated, int bestScore, int bestAfter)
	{
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		LevelManager level = StartGame(0, bestScore, rated);
		GameObject[] missiles = Run(7.5, "Missile");
		GameObject[] enemies = Run(0, "Enemy");
		for (int i = 0; i < 16; ++i)
		{
			// Missiles 0-2 hit the first enemy and 3-5 the second (i / 3); the other ten hit the
			// player.
			Program.Collide(missiles[i], i < 6 ? enemies[i / 3] : GameObject.Find("Player"));
		}
		Assert.Equal("00:08 +2 +0 68 +60 60", string.Join(" ", Program.Shown("timetext"), Program.Shown("killtext"), Program.Shown("missileCollisiontext"), Program.Shown("Text Score Amount"), level.addGoldText.text, level.currency.text));
		Assert.Equal(bestAfter, SaveGame.Load<int>(GamingManager.scoreIndenty));
		// Unrated players see the rating popup; rated players do not.
		Assert.Equal(!rated, level.ratingPopup.activeSelf);
		Assert.Contains("RoundResult", output.ToString());
		Assert.Contains("ScoreHill: 68", output.ToString());
	}

	[Fact]
	public void ResumeHidesPopupAndPlaysOn()
	{
		LevelManager level = StartGame(0, 0, false);
		GameObject.Find("Player").GetComponent<CharacterControl>().Damage(100f);
		Run(2, "");
		level.Resume();
		string time = level.timeCounter.text;
		Run(1.5, "");
		GameObject.Find("Player").GetComponent<CharacterControl>().Damage(10f);
		Assert.False(level.gameOverPopup.activeSelf);
		Assert.NotEqual(time, level.timeCounter.text);
		Assert.Equal("00:02", level.timeCounter.text);
	}

	[Fact]
	public void ShopBuysShieldOnlyWithGoldAndPaysRewards()
	{
		LevelManager level = StartGame(600, 0, false);
		GameObject shareButton = GameObject.FindGameObjectWithTag("shareBtn");
		// 600 gold buys one shield at 500, leaving 100, so the second purchase fails.
		Assert.True(level.BuyShield());
		Assert.False(level.BuyShield());
		Assert.Equal("100 True", level.currency.text + " " + level.buttonBlocker.activeSelf);
		// The share reward adds 500 (100 to 600) and the purchase reward adds 2500 (600 to 3100).
		level.ShareScreen();
		Assert.Equal("600 False", level.currency.text + " " + shareButton.activeSelf);
		level.PurchaseReward();
		Assert.Equal("3100", level.currency.text);
	}

	[Fact]
	public void PlayerEndsTheGameOnlyOnce()
	{
		StartGame(0, 0, false);
		CharacterControl player = GameObject.Find("Player").GetComponent<CharacterControl>();
		int ends = 0;
		player.OnUpdatGameState += state => ends++;
		// With maxHealth 100 set in Start, health goes to 40 and then -20, which raises End; the
		// third call stops at the guard.
		player.Damage(60f);
		player.Damage(60f);
		player.Damage(60f);
		Assert.Equal(1, ends);
	}

	[Fact]
	public void LaunchersAreChosenWithoutRepeats()
	{
		LevelManager level = StartGame(0, 0, false);
		// Asking for all four launchers shows there are no repeats, since each pick is removed
		// from the pool.
		level.launcherManager.RandomSelectLauncher(4);
		Assert.Equal(4, level.launcherManager.GetSelectedLaunchers().Distinct().Count());
	}
}
