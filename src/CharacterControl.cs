/*
 * Holds the player's health, which Start and ResumeAgain refill, and raises OnUpdatGameState(End)
 * when damage first takes it to zero or below.
 */
using System;
using UnityEngine;

public class CharacterControl : MonoBehaviour
{
	public static int playerLayer = 8;
	public float maxHealth = 100f;
	public float health;
	public event Action<GameState> OnUpdatGameState;

	void Start()
	{
		health = maxHealth;
	}

	public void Damage(float amount)
	{
		// Once the player is dead, further damage is ignored, so End fires once per life.
		if (health <= 0f)
		{
			return;
		}
		health -= amount;
		if (health <= 0f && OnUpdatGameState != null)
		{
			OnUpdatGameState(GameState.End);
		}
	}

	public void ResumeAgain()
	{
		health = maxHealth;
	}
}
