// Stand-in for the Unity engine: only what the game's scripts call, with no rendering and no physics.
// Engine.Step() plays one fixed step of Unity's loop and Engine.Clear() starts a new, empty scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	public string name;

	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
	{
		GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		copy.transform.SetParent(parent);
		// Each component after the Transform is a shallow member-wise copy, and child objects are
		// not copied, unlike Unity, which clones the object with its whole hierarchy.
		foreach (Component component in original.components.Skip(1))
		{
			Component clone = (Component)component.MemberwiseClone();
			clone.gameObject = copy;
			copy.components.Add(clone);
		}
		copy.SendMessage("Awake");
		return copy;
	}

	public static void Destroy(GameObject obj)
	{
		// Removal is immediate in this stub, unlike Unity, which destroys the object at the end of
		// the current frame.
		obj.SetActive(false);
		Engine.scene.Remove(obj);
		obj.SendMessage("OnDestroy");
	}
}

public class GameObject : Object
{
	public string tag;
	public int layer;
	public bool activeSelf { get; private set; } = true;
	public Transform transform { get; }
	internal List<Component> components = new List<Component>();

	public GameObject(string name)
	{
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.scene.Add(this);
	}

	public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

	public void SetActive(bool value) => activeSelf = value;

	public T AddComponent<T>() where T : Component, new()
	{
		T component = new T { gameObject = this };
		components.Add(component);
		if (transform != null && activeInHierarchy)
		{
			Call(component, "Awake", null);
		}
		return component;
	}

	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

	public void SendMessage(string methodName, object value = null)
	{
		foreach (Component component in components.ToArray())
		{
			Call(component, methodName, value);
		}
	}

	internal static void Call(Component component, string methodName, object value)
	{
		MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (method != null)
		{
			method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new object[] { value }, null);
		}
	}

	public static GameObject Find(string name) => Engine.scene.Find(o => o.activeInHierarchy && o.name == name);

	public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.FindAll(o => o.activeInHierarchy && o.tag == tag).ToArray();

	public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
}

public class Component : Object
{
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	internal bool started;

	public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
	/// <summary>
	/// Runs the whole routine at once and ignores what it yields, unlike Unity, which resumes it
	/// over later frames.
	/// </summary>
	public void StartCoroutine(IEnumerator routine)
	{
		while (routine.MoveNext())
		{
		}
	}
}

public class Transform : Component
{
	public Vector3 position;
	public Quaternion rotation;
	public Transform parent;

	public int childCount => Children().Count;

	private List<Transform> Children() => Engine.scene.Select(o => o.transform).Where(t => t.parent == this).ToList();

	public Transform GetChild(int index) => Children()[index];

	public Transform Find(string name) => Children().Find(c => c.gameObject.name == name);

	public void SetParent(Transform newParent) => parent = newParent;

	public void Rotate(float x, float y, float z)
	{
		Vector3 angles = rotation.eulerAngles;
		rotation = Quaternion.Euler(angles.x + x, angles.y + y, angles.z + z);
	}
}

public record struct Vector3(float x, float y, float z);

public struct Quaternion
{
	public Vector3 eulerAngles;
	public static Quaternion identity = new Quaternion();

	/// <summary>
	/// Keeps the angles exactly as given, unlike Unity, which builds a real rotation and reports
	/// eulerAngles normalized to 0-360.
	/// </summary>
	public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
}

public static class Mathf
{
	public static int CeilToInt(float f) => (int)Math.Ceiling(f);

	public static int FloorToInt(float f) => (int)Math.Floor(f);
}

public static class Random
{
	private static System.Random random = new System.Random();

	public static int Range(int min, int max) => random.Next(min, max);
}

public static class Time
{
	public static float timeSinceLevelLoad { get; internal set; }
	public static float fixedDeltaTime = 0.02f;
}

public enum LogType
{
	Log
}

public class Collider2D : Component
{
}

public record Collision2D(GameObject gameObject, Collider2D collider);

public class Texture2D : Object
{
}

public class TextAsset : Object
{
	public string text;
}

public class WaitForEndOfFrame
{
}

public static class Resources
{
	private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	// A prefab is an asset, not part of the scene: it leaves the scene and is served by its path.
	public static void Register(string path, GameObject prefab)
	{
		Engine.scene.Remove(prefab);
		prefabs[path] = prefab;
	}

	public static Object Load(string path)
	{
		if (prefabs.ContainsKey(path))
		{
			return prefabs[path];
		}
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
		return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
	}
}

public static class Engine
{
	internal static List<GameObject> scene = new List<GameObject>();
	private static int steps;

	// Start runs before a component's first step; for what a step makes, at the end of that step.
	public static void Step()
	{
		StartNew();
		foreach (GameObject obj in scene.ToArray())
		{
			if (obj.activeInHierarchy)
			{
				obj.SendMessage("FixedUpdate");
			}
		}
		StartNew();
		Time.timeSinceLevelLoad = (float)(++steps * (double)Time.fixedDeltaTime);
	}

	private static void StartNew()
	{
		foreach (GameObject obj in scene.ToArray())
		{
			foreach (Component component in obj.components.ToArray())
			{
				if (obj.activeInHierarchy && !component.started)
				{
					component.started = true;
					GameObject.Call(component, "Start", null);
				}
			}
		}
	}

	public static void Clear()
	{
		scene.Clear();
		steps = 0;
		Time.timeSinceLevelLoad = 0f;
	}
}
