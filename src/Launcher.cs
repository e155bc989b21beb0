/*
 * Spawns intensity copies of a prefab at this launcher, all turned about z toward target: from
 * (0,9), target (0,0) gives -90 degrees.
 */
using System;
using UnityEngine;

public class Launcher : MonoBehaviour
{
	public void Fire(GameObject prefab, int intensity, Vector3 target)
	{
		Vector3 position = transform.position;
		float angle = (float)(Math.Atan2(target.y - position.y, target.x - position.x) * 180.0 / Math.PI);
		for (int i = 0; i < intensity; ++i)
		{
			Instantiate(prefab, position, Quaternion.Euler(0f, 0f, angle));
		}
	}
}
