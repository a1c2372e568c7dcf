// Stand-in for the Unity engine, which is not rebuilt here: just the UnityEngine members that the scripts
// call, plus the host's part (Host: Awake when a component is added, Start once before its first Update,
// Update each frame for active objects, Time advancing by a fixed step, the mouse handed in). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Any reference that is not null counts as true here, even a destroyed component, unlike
		/// Unity, where a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool (Object obj)
		{
			return (object)obj != null;
		}

		// The scripts destroy components only.
		public static void Destroy (Object obj)
		{
			// The component is removed at once and anything that is not a component fails the
			// cast. In Unity, Destroy waits until after the current Update loop and also takes
			// whole GameObjects.
			Component component = (Component)obj;
			component.gameObject.components.Remove(component);
		}

		// The stand-in loads no other scene, so every object lasts already.
		public static void DontDestroyOnLoad (Object obj)
		{
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			Component[] found = Host.objects.Where(go => go.activeSelf)
				.SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
			Array array = Array.CreateInstance(type, found.Length);
			Array.Copy(found, array, found.Length);
			return (Object[])array;
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	public enum PrimitiveType { Quad }

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			Host.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public static GameObject CreatePrimitive (PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshRenderer>();
			go.AddComponent<MeshCollider>();
			return go;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Host.send(component, "Awake");
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;

		// No rotation: nothing that is rotated has children.
		public Vector3 position
		{
			get
			{
				if (parent == null)
					return localPosition;
				Vector3 origin = parent.position;
				Vector3 scale = parent.lossyScale;
				return new Vector3(origin.x + scale.x * localPosition.x, origin.y + scale.y * localPosition.y, origin.z + scale.z * localPosition.z);
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				if (parent == null)
					return localScale;
				Vector3 scale = parent.lossyScale;
				return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
			}
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
			return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}
	}

	// Blank art: a material holds only where its main texture is scaled and offset.
	public class Material : Object
	{
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Vector2 mainTextureOffset;

		public Material ()
		{
		}

		public Material (Material source)
		{
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
		}

		// The scripts only name the main texture, "_MainTex".
		public void SetTextureScale (string propertyName, Vector2 scale)
		{
			mainTextureScale = scale;
		}

		public void SetTextureOffset (string propertyName, Vector2 offset)
		{
			mainTextureOffset = offset;
		}
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}

	public class MeshCollider : Component
	{
	}

	public class BoxCollider : Component
	{
		public Vector3 size;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Camera : Component
	{
		public static Camera main
		{
			// This gives the first active Camera of any tag, unlike Unity, which looks only for an
			// enabled camera tagged MainCamera.
			get { return FindObjectsOfType<Camera>().FirstOrDefault(); }
		}

		// One screen unit is one world unit, measured from the camera.
		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			Vector3 origin = transform.position;
			return new Vector3(origin.x + position.x, origin.y + position.y, origin.z + position.z);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; } = 1f / 60;
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		internal static bool held, down, up;

		public static Vector3 mousePosition { get; internal set; }

		/// <summary>
		/// The button number is ignored here, so every button reads as the one mouse that Host
		/// sets, unlike Unity, which tracks each button on its own.
		/// </summary>
		public static bool GetMouseButton (int button)
		{
			return held;
		}

		public static bool GetMouseButtonDown (int button)
		{
			return down;
		}

		public static bool GetMouseButtonUp (int button)
		{
			return up;
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static float Range (float min, float max)
		{
			// NextDouble stays below 1, so max is never returned here, unlike Unity's float Range,
			// which includes max.
			return min + (float)generator.NextDouble() * (max - min);
		}

		public static int Range (int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	// Kept in a small file in the working directory, so that they last from one start to the next.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, string> read ()
		{
			if (!File.Exists(file))
				return new Dictionary<string, string>();
			return File.ReadAllLines(file).Select(line => line.Split('\t', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
		}

		public static bool HasKey (string key)
		{
			return read().ContainsKey(key);
		}

		public static int GetInt (string key)
		{
			string value;
			return read().TryGetValue(key, out value) ? int.Parse(value) : 0;
		}

		public static string GetString (string key)
		{
			string value;
			return read().TryGetValue(key, out value) ? value : "";
		}

		public static void SetInt (string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static void SetString (string key, string value)
		{
			Dictionary<string, string> prefs = read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(pair => pair.Key + "\t" + pair.Value));
		}

		public static void DeleteAll ()
		{
			File.Delete(file);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class AudioListener
	{
		/// <summary>
		/// This starts at 0 here, unlike Unity, where the listener's volume starts at 1.
		/// </summary>
		public static float volume;
	}

	// Shows the address that it is asked for; this machine reaches no web page.
	public class WWW
	{
		public WWW (string url)
		{
			Console.WriteLine("WWW: " + url);
		}
	}

	// The host's part, which the engine does: runs the frames of the scene's objects.
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static bool wasHeld;

		public static void setMouse (Vector3 position, bool held)
		{
			Input.mousePosition = position;
			Input.held = held;
		}

		public static void runFrame ()
		{
			Input.down = Input.held && !wasHeld;
			Input.up = !Input.held && wasHeld;
			wasHeld = Input.held;
			Time.frameCount++;
			Time.timeSinceLevelLoad += Time.deltaTime;

			foreach (GameObject go in objects.ToArray())
			{
				foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
				{
					if (!go.activeSelf)
						break;
					if (!behaviour.started)
					{
						behaviour.started = true;
						send(behaviour, "Start");
					}
					send(behaviour, "Update");
				}
			}
		}

		// Empties the scene and starts its time and mouse anew.
		public static void clear ()
		{
			objects.Clear();
			Time.frameCount = 0;
			Time.timeSinceLevelLoad = 0;
			setMouse(Vector3.zero, false);
			wasHeld = false;
		}

		internal static void send (Component component, string message)
		{
			MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
