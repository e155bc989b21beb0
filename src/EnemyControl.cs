/*
 * Runs one enemy whose damage, score, target and explosion prefab are set from outside. Either way
 * it dies, Explode spawns the explosion at its position and destroys it: TakeDamage reports the
 * kill and score to the EnemyManager found by tag, and a hit on the target damages it.
 */
using UnityEngine;

public class EnemyControl : MonoBehaviour
{
	public static int enemyLayer = 9;
	public static int missileLayer = 10;
	public float health = 30f;
	private GameObject explosionFx;
	private GameObject target;
	private float damage;
	private int score;

	public void SetExplotionFx(GameObject explosionFx)
	{
		this.explosionFx = explosionFx;
	}

	public GameObject GetExplosionFx()
	{
		return explosionFx;
	}

	public void SetDamage(float damage)
	{
		this.damage = damage;
	}

	public void SetScore(int score)
	{
		this.score = score;
	}

	public void UpdateTarget(GameObject target)
	{
		this.target = target;
	}

	public void TakeDamage(float amount)
	{
		health -= amount;
		if (health <= 0f)
		{
			GameObject.FindGameObjectWithTag(EnemyManager.enemyManagerTag).GetComponent<EnemyManager>().AddDeath(score);
			Explode();
		}
	}

	void OnCollisionEnter2D(Collision2D input)
	{
		// Any other collider is ignored; the target must carry CharacterControl.
		if (input.gameObject == target)
		{
			target.GetComponent<CharacterControl>().Damage(damage);
			Explode();
		}
	}

	private void Explode()
	{
		Instantiate(explosionFx, transform.position, explosionFx.transform.rotation);
		Destroy(gameObject);
	}
}
