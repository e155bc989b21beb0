/*
 * Controls one guided missile: it retargets whenever EnemyManager announces a new target, and on
 * its first collision it damages the player or an enemy, or counts a missile-to-missile hit, then
 * spawns an explosion and destroys itself.
 */
using UnityEngine;

public class MissileControl : MonoBehaviour
{
	public GameObject explosionFx;
	private SmartMissile2D smartMissile;
	private EnemyManager enemyManager;
	public float damage = 10f;
	
	void Start()
	{
		smartMissile = GetComponent<SmartMissile2D> ();
		enemyManager = GameObject.FindGameObjectWithTag (EnemyManager.enemyManagerTag).GetComponent<EnemyManager> ();
		// Paired with the unsubscribe in OnDestroy so the event doesn't keep calling a destroyed
		// missile.
		enemyManager.OnTargetChange += UpdateMissileTarget;
	}

	void UpdateMissileTarget(GameObject target)
	{
		// The missile steers by tag, so it follows any object carrying the new target's tag.
		smartMissile.TargetTag = target.tag;
	}

	void OnCollisionEnter2D(Collision2D input)
	{
		if (input.gameObject.layer == CharacterControl.playerLayer) {
			input.gameObject.GetComponent<CharacterControl> ().Damage (damage);
		} else if (input.collider.gameObject.layer == EnemyControl.enemyLayer) {
			input.collider.gameObject.GetComponent<EnemyControl> ().TakeDamage (damage);
		}else if (input.collider.gameObject.layer == EnemyControl.missileLayer) {
			enemyManager.AddMissileCollision ();
		}


		// The explosion is spawned and the missile destroyed on every collision, including layers
		// that match none of the cases above.
		Instantiate (explosionFx, gameObject.transform.position, explosionFx.transform.rotation).transform.Rotate(45, 0, 0);
		Destroy (gameObject);
	}

	void OnDestroy()
	{
		enemyManager.OnTargetChange -= UpdateMissileTarget;
	}
}
