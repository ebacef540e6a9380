// Stand-in for the Unity engine (UnityEngine): objects, components and the calls that the game's scripts make,
// kept in memory, with no rendering or sound. SendMessage calls a script's method by its name, as the engine does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Copies the original with its children and components; references inside it point at the copies.
		public static GameObject Instantiate(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = original.Copy(parent, copies);
			foreach (Object made in copies.Values)
				foreach (FieldInfo field in made.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
					if (field.GetValue(made) is Object target && copies.TryGetValue(target, out Object mapped))
						field.SetValue(made, mapped);
			return copy;
		}

		public static void Destroy(GameObject obj)
		{
			// Removes the object at once, whereas Unity's Destroy waits until the end of the
			// frame.
			obj.Remove();
		}

		// The components of the objects that are active in the scene.
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject obj in GameObject.all)
				if (obj.activeInHierarchy)
					foreach (Component component in obj.components)
						if (component is T typed) found.Add(typed);
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// Only sets the flag; Unity would also run OnEnable, and Awake on the first
			// activation.
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
				if (component is T typed) return typed;
			return null;
		}

		public static GameObject Find(string name)
		{
			return all.Find(obj => obj.name == name && obj.activeInHierarchy);
		}

		/// <summary>
		/// A message that no component takes is ignored here, whereas Unity's SendMessage logs an
		/// error by default.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
				Call(component, methodName, value);
		}

		public void SendMessageUpwards(string methodName, object value = null)
		{
			for (Transform at = transform; at != null; at = at.parent)
				at.gameObject.SendMessage(methodName, value);
		}

		internal static void Call(Component target, string methodName, object value)
		{
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (method != null) method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
		}

		internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
		{
			// The copy keeps the original's name, whereas Unity's Instantiate appends (Clone).
			GameObject copy = new GameObject(name);
			copies[this] = copy;
			copies[transform] = copy.transform;
			copy.activeSelf = activeSelf;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.SetParent(parent);
			foreach (Component component in components)
			{
				if (component is Transform) continue;
				Component made = component.Clone();
				made.gameObject = copy;
				copy.components.Add(made);
				copies[component] = made;
			}
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform, copies);
			return copy;
		}

		internal void Remove()
		{
			transform.SetParent(null);
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Remove();
			all.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal Component Clone()
		{
			// A shallow copy: list and array fields stay shared with the original, whereas Unity's
			// Instantiate copies serialized ones.
			return (Component)MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component
	{
		// Calls the method at once: the stand-in has no frames to wait for.
		public void Invoke(string methodName, float time)
		{
			GameObject.Call(this, methodName, null);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string name)
		{
			// Matches a direct child's name only; Unity's Transform.Find also accepts paths such
			// as a/b.
			return children.Find(child => child.gameObject.name == name);
		}

		public void SetParent(Transform value)
		{
			if (parent != null) parent.children.Remove(this);
			parent = value;
			if (value != null) value.children.Add(this);
		}

		public void SetSiblingIndex(int index)
		{
			parent.children.Remove(this);
			parent.children.Insert(index, this);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x; this.y = y; this.z = z;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x; this.y = y; this.width = width; this.height = height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r; this.g = g; this.b = b; this.a = a;
		}

		public static Color white
		{
			get { return new Color(1f, 1f, 1f, 1f); }
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r; this.g = g; this.b = b; this.a = a;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color;
	}

	public class Camera : Component
	{
		public float orthographicSize;
		public Rect rect;
	}

	// No sound device here: playing does nothing.
	public class AudioSource : Component
	{
		public void Play()
		{
		}
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max)
		{
			return Math.Max(min, Math.Min(max, value));
		}

		public static float Max(float a, float b)
		{
			return Math.Max(a, b);
		}
	}

	public static class Debug
	{
		public static readonly bool isDebugBuild = true;

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine(message);
		}
	}

	// Keys in memory, kept in the file that the variable PLAYERPREFS names, when it is set.
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> keys;

		private static string KeptFile
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS"); }
		}

		private static Dictionary<string, string> Keys
		{
			get
			{
				if (keys == null)
					keys = File.Exists(KeptFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(KeptFile)) : new Dictionary<string, string>();
				return keys;
			}
		}

		public static bool HasKey(string key)
		{
			return Keys.ContainsKey(key);
		}

		public static string GetString(string key)
		{
			return Keys.TryGetValue(key, out string value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			// Writes the file at each change, whereas Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			Keys[key] = value;
			Keep();
		}

		public static void DeleteAll()
		{
			Keys.Clear();
			Keep();
		}

		private static void Keep()
		{
			if (KeptFile != null) File.WriteAllText(KeptFile, JsonSerializer.Serialize(keys));
		}
	}

	// Sign-in succeeds once Play Games is activated; reported achievements are kept, and the UI lists them.
	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();
		private static readonly List<string> achievements = new List<string>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (localUser.authenticated && !achievements.Contains(achievementID)) achievements.Add(achievementID);
			callback(localUser.authenticated);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Achievements: " + string.Join(", ", achievements));
		}
	}

	public class LocalUser
	{
		public bool authenticated;

		public void Authenticate(Action<bool> callback)
		{
			authenticated = GooglePlayGames.PlayGamesPlatform.activated;
			callback(authenticated);
		}
	}
}
