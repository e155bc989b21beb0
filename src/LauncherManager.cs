/*
 * Draws count distinct launchers at random from a copy of the list, removing each pick.
 * GetSelectedLaunchers gives the last draw, or null before any.
 */
using System.Collections.Generic;
using UnityEngine;

public class LauncherManager : MonoBehaviour
{
	public List<Launcher> launchers;
	private List<Launcher> selectedLaunchers;

	public void RandomSelectLauncher(int count)
	{
		List<Launcher> pool = new List<Launcher>(launchers);
		selectedLaunchers = new List<Launcher>();
		for (int i = 0; i < count; ++i)
		{
			// A count above the list size empties the pool, and pool[index] then throws.
			int index = Random.Range(0, pool.Count);
			selectedLaunchers.Add(pool[index]);
			pool.RemoveAt(index);
		}
	}

	public List<Launcher> GetSelectedLaunchers()
	{
		return selectedLaunchers;
	}
}
