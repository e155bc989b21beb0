/*
 * Hands a path to Resources.Load and returns its result unchanged.
 */
using UnityEngine;

public static class ResourceManager
{
	public static Object Load(string path)
	{
		return Resources.Load(path);
	}
}
