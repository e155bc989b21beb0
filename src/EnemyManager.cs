/*
 * Counts kills, kill score and missile collisions for the round and pushes each new kill or
 * collision count to levelManager, which must be set first. It also holds the shared target and
 * raises OnTargetChange on every change.
 */
using System;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
	public static string enemyManagerTag = "EnemyManager";
	public LevelManager levelManager;
	public event Action<GameObject> OnTargetChange;
	private GameObject target;
	private int death;
	private int score;
	private int missileCollision;

	void Start()
	{
		// The target starts as the active object named Player.
		SetTarget(GameObject.Find("Player"));
	}

	public void SetTarget(GameObject target)
	{
		this.target = target;
		if (OnTargetChange != null)
		{
			OnTargetChange(target);
		}
	}

	public GameObject GetTarget()
	{
		return target;
	}

	public void AddDeath(int score)
	{
		death++;
		this.score += score;
		levelManager.UpdateKillText(death);
	}

	public void AddMissileCollision()
	{
		missileCollision++;
		levelManager.UpdateMissileCollisionText(missileCollision);
	}

	public int GetDeath()
	{
		return death;
	}

	public int GetMissileCollisionScore()
	{
		return missileCollision;
	}

	public int GetScore()
	{
		return score;
	}
}
