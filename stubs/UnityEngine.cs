// Stand-in for the Unity engine (UnityEngine, .UI, .SceneManagement, .EventSystems): only the
// members these scripts call, and Host, the side that the program loading them drives (frames,
// held keys, reported hits, scene builders). It simulates no physics and renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject copy = Clone(original as GameObject, null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy as T;
		}

		static GameObject Clone(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.activeSelf = original.activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components.Skip(1))
			{
				// The copy is shallow: a cloned script's fields still refer to the original's
				// objects, whereas Unity's Instantiate points references inside the copied
				// hierarchy at the clone's own objects.
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			foreach (Transform child in original.transform.children)
			{
				Clone(child.gameObject, copy.transform);
			}
			return copy;
		}

		public static void Destroy(Object obj, float t = 0)
		{
			if (t > 0)
			{
				Host.After(t, null, () => Destroy(obj));
				return;
			}
			// Destruction happens at once here, where Unity destroys at the end of the frame; and
			// obj must be a GameObject, so passing a component throws InvalidCastException rather
			// than removing only that component as Unity does.
			GameObject go = (GameObject)obj;
			go.destroyed = true;
			Host.objects.Remove(go);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
			}
			foreach (Transform child in go.transform.children.ToList())
			{
				Destroy(child.gameObject);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			return Host.Live().SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool activeSelf = true;
		internal bool kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Host.Live().FirstOrDefault(o => o.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			// World position is just the sum of local positions up the parent chain; unlike Unity,
			// a parent's rotation and scale have no effect.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0, 0, 1); }
		}

		/// <summary>Setting it keeps the world position, as Unity does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 keep = position;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = keep;
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, -1);
		}

		/// <summary>A name the class lacks logs an error and does nothing, as in Unity.</summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			MethodInfo method = GetType().GetMethod(methodName, Host.Any);
			if (method == null)
			{
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			Action call = null;
			call = () =>
			{
				if (repeatRate >= 0)
				{
					Host.After(repeatRate, this, call);
				}
				method.Invoke(this, null);
			};
			Host.After(time, this, call);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Host.Resume(this, routine);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>The sum of the forces added; nothing moves the body.</summary>
		public Vector3 force;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			this.force = this.force + force;
		}
	}

	public enum ForceMode { Force }

	public class Collision
	{
		public GameObject gameObject;
	}

	public enum KeyCode { Space, A, C }

	public static class Input
	{
		public static bool GetKey(KeyCode key)
		{
			return Host.keys.Contains(key);
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0, 0, 0, 1); }
		}

		/// <summary>Rotates v: v + 2w(u x v) + 2u x (u x v), with u the vector part.</summary>
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Texture : Object
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}

	/// <summary>Kept as key=value lines in Host.prefsFile, read and written on each call.</summary>
	public static class PlayerPrefs
	{
		public static int GetInt(string key, int defaultValue)
		{
			string value;
			return Read().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string value;
			return Read().TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value) { Write(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Write(key, value.ToString(CultureInfo.InvariantCulture)); }

		static Dictionary<string, string> Read()
		{
			if (!File.Exists(Host.prefsFile))
			{
				return new Dictionary<string, string>();
			}
			return File.ReadAllLines(Host.prefsFile).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]);
		}

		static void Write(string key, string value)
		{
			Dictionary<string, string> all = Read();
			all[key] = value;
			File.WriteAllLines(Host.prefsFile, all.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>
	/// The host's side: the scene's live objects, the frame loop on game time, held keys, reported
	/// hits and the builders that SceneManager.LoadScene calls by scene name.
	/// </summary>
	public static class Host
	{
		class Timer
		{
			public float due;
			public Object owner;
			public Action act;
		}

		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Func<float, bool>> tweens = new List<Func<float, bool>>();
		static List<Timer> timers = new List<Timer>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string prefsFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		/// <summary>Game seconds since the host started, scaled by Time.timeScale.</summary>
		public static float time;

		/// <summary>Takes a finished prefab and its children out of the scene.</summary>
		public static GameObject Prefab(GameObject prefab)
		{
			objects.Remove(prefab);
			foreach (Transform child in prefab.transform.children)
			{
				Prefab(child.gameObject);
			}
			return prefab;
		}

		/// <summary>The scene's objects that are active in the hierarchy, oldest first.</summary>
		public static IEnumerable<GameObject> Live()
		{
			return objects.Where(o => o.activeInHierarchy);
		}

		internal static void After(float seconds, Object owner, Action act)
		{
			timers.Add(new Timer { due = time + seconds, owner = owner, act = act });
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				// A yield of anything but WaitForSeconds, null included, resumes after zero
				// seconds, which a running Step's timer loop can reach in that same frame; Unity
				// waits for the next frame, and its other yield instructions are not honoured
				// here.
				After(wait == null ? 0 : wait.seconds, owner, () => Resume(owner, routine));
			}
		}

		/// <summary>One frame of deltaTime real seconds: Start where due, Update, timers, tweens.</summary>
		public static void Step(float deltaTime)
		{
			float scaled = deltaTime * Time.timeScale;
			float end = time + scaled;
			// Only Start and Update are sent; Awake, OnEnable, OnDisable, LateUpdate and the other
			// Unity messages never are.
			foreach (MonoBehaviour script in Live().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
			{
				if (!script || !script.gameObject.activeInHierarchy)
				{
					continue;
				}
				if (!script.started)
				{
					script.started = true;
					Call(script, "Start");
				}
				Call(script, "Update");
			}
			Timer next;
			while ((next = timers.Where(t => t.due <= end).OrderBy(t => t.due).FirstOrDefault()) != null)
			{
				timers.Remove(next);
				time = Math.Max(time, next.due);
				if (next.owner == null || next.owner)
				{
					next.act();
				}
			}
			time = end;
			foreach (Func<float, bool> tween in tweens.ToList())
			{
				if (!tween(scaled))
				{
					tweens.Remove(tween);
				}
			}
		}

		/// <summary>Runs frames of at most 1/60 s until seconds of game time have passed.</summary>
		public static void Wait(float seconds)
		{
			for (float left = seconds; left > 0; left -= Time.timeScale / 60)
			{
				Step(Math.Min(1f / 60, left / Time.timeScale));
			}
		}

		/// <summary>A collision: OnCollisionEnter goes to the scripts of both objects.</summary>
		public static void Hit(GameObject a, GameObject b)
		{
			foreach (MonoBehaviour script in a.components.Concat(b.components).OfType<MonoBehaviour>().ToList())
			{
				Call(script, "OnCollisionEnter", new Collision { gameObject = script.gameObject == a ? b : a });
			}
		}

		static void Call(MonoBehaviour script, string method, params object[] args)
		{
			MethodInfo info = script.GetType().GetMethod(method, Any);
			if (info != null)
			{
				info.Invoke(script, args);
			}
		}

		/// <summary>Ends the scene, kept objects too, and starts from fresh PlayerPrefs.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList())
			{
				Object.Destroy(go);
			}
			timers.Clear();
			tweens.Clear();
			keys.Clear();
			Time.timeScale = 1f;
			File.Delete(prefsFile);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
	}

	public class Image : Component
	{
		public float fillAmount;
	}

	public class Button : Component
	{
		public bool enabled = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Every scene object not kept by DontDestroyOnLoad goes; the host builds the scene.</summary>
		public static void LoadScene(string sceneName)
		{
			// Unity finishes LoadScene in the next frame; here the old objects go and the new
			// scene is built before the call returns.
			foreach (GameObject go in Host.objects.Where(o => !o.kept && o.transform.parent == null).ToList())
			{
				Object.Destroy(go);
			}
			Host.scenes[sceneName]();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Component
	{
	}
}
