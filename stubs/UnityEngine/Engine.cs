// Stand-in for the engine's player loop, scenes and timing (Time, WaitForSeconds, SceneManager,
// AsyncOperation, Input): scenes are registered by name as builder methods; Frame runs one frame
// and Run runs frames for a number of seconds. Nothing is rendered, simulated or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The fixed real time of one frame, in seconds.</summary>
		public const float Step = 0.02f;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly List<Routine> routines = new List<Routine>();
		static bool building;
		static int frame;
		static double scaledTime;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double resumeAt;
			public int frame;
			public bool done;
		}

		public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent == null).ToList();

		internal static IEnumerable<GameObject> ActiveObjects() => objects.Where(g => g.activeInHierarchy).ToList();

		/// <summary>Destroys the scene's objects (statics stay), builds the named scene, then wakes it.</summary>
		public static void Load(string scene)
		{
			// Old objects are only flagged destroyed here, while Unity also calls OnDisable and
			// OnDestroy on them when a scene unloads.
			foreach (GameObject g in objects)
				foreach (Object o in g.components.Prepend<Object>(g))
					o.destroyed = true;
			objects = new List<GameObject>();
			routines.Clear();
			loads.Clear();
			building = true;
			Scenes[scene]();
			building = false;
			foreach (GameObject root in Roots)
				Wake(root);
		}

		public static void Frame()
		{
			frame++;
			scaledTime += Time.deltaTime;
			List<MonoBehaviour> behaviours = ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started && Live(b)).ToList())
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in behaviours.Where(Live).ToList())
				Call(b, "Update");
			foreach (Routine r in routines.ToList())
				if (!r.done && r.frame < frame && scaledTime + 1e-6 >= r.resumeAt)
					Resume(r);
			foreach (MonoBehaviour b in behaviours.Where(Live).ToList())
				Call(b, "LateUpdate");
			foreach (AsyncOperation load in loads.ToList())
			{
				// Progress climbs by 0.3 each frame (0.3, 0.6, 0.9), and with activation allowed
				// the next pass loads the scene. In Unity the timing follows real loading work
				// instead.
				if (load.progress < 0.9f)
					load.progress = Math.Min(0.9f, load.progress + 0.3f);
				else if (load.allowSceneActivation)
				{
					load.progress = 1;
					Load(load.sceneName);
					break;
				}
			}
			keysDown.Clear();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Step); i++)
				Frame();
		}

		/// <summary>Holds the key down for one frame.</summary>
		public static void Press(KeyCode key)
		{
			keysDown.Add(key);
			Frame();
		}

		static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

		static IEnumerable<GameObject> Tree(GameObject root) =>
			root.transform.children.ToList().SelectMany(child => Tree(child.gameObject)).Prepend(root);

		/// <summary>Awake (once) and OnEnable for every behaviour that is now active under root.</summary>
		internal static void Wake(GameObject root)
		{
			foreach (GameObject g in Tree(root).ToList())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
					Enable(b);
		}

		internal static void Enable(MonoBehaviour b)
		{
			if (building || !b.gameObject.activeInHierarchy)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && b.gameObject.activeInHierarchy)
				Call(b, "OnEnable");
		}

		/// <summary>Calls the named method, private ones included, when the behaviour has it.</summary>
		internal static bool Call(MonoBehaviour b, string methodName, params object[] args)
		{
			MethodInfo method = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method == null)
				return false;
			object[] values = method.GetParameters().Select((p, i) => args[i] is IConvertible && !p.ParameterType.IsInstanceOfType(args[i])
				? Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture) : args[i]).ToArray();
			// An exception from the method propagates to the caller here, while Unity logs an
			// exception from a message method and goes on with the frame.
			method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, values, null);
			return true;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Resume(routine);
		}

		static void Resume(Routine r)
		{
			if (!r.body.MoveNext())
			{
				r.done = true;
				routines.Remove(r);
				return;
			}
			r.frame = frame;
			r.resumeAt = scaledTime + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		internal static void StopInactiveCoroutines()
		{
			foreach (Routine r in routines.Where(r => !r.owner.gameObject.activeInHierarchy).ToList())
			{
				r.done = true;
				routines.Remove(r);
			}
		}

		/// <summary>
		/// Copies the hierarchy with its components; references inside it are pointed at the copies.
		/// </summary>
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject clone = Copy(original, null, copies);
			clone.name = original.name + "(Clone)";
			clone.transform.localPosition = position;
			clone.transform.localRotation = rotation;
			foreach (Component component in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
				for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(component);
						if (value is Object o && copies.TryGetValue(o, out Object copy))
							field.SetValue(component, copy);
						else if (value is Object[] array)
						{
							Array copied = (Array)array.Clone();
							for (int i = 0; i < array.Length; i++)
								if (array[i] != null && copies.TryGetValue(array[i], out Object element))
									copied.SetValue(element, i);
							field.SetValue(component, copied);
						}
					}
			Wake(clone);
			return clone;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf };
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.parent = parent;
			parent?.children.Add(copy.transform);
			foreach (Component component in original.components.Skip(1))
			{
				Component c = (Component)component.Copy();
				c.gameObject = copy;
				if (c is MonoBehaviour b)
					b.awoken = b.started = false;
				copy.components.Add(c);
				copies[component] = c;
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform, copies);
			return copy;
		}
	}

	public static class Time
	{
		/// <summary>
		/// deltaTime is always Step times this value: 0.02 at scale 1 and 0 when paused. Unity's
		/// deltaTime follows the real frame time.
		/// </summary>
		public static float timeScale = 1;
		/// <summary>The fixed frame step, scaled.</summary>
		public static float deltaTime => Engine.Step * timeScale;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>Progress rises to 0.9 over frames and holds there while allowSceneActivation is false.</summary>
	public class AsyncOperation
	{
		internal string sceneName;
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
	}

	/// <summary>
	/// Only Escape exists here, unlike Unity's full key list, so a key command naming any other key
	/// fails to parse.
	/// </summary>
	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
	}

	namespace SceneManagement
	{
		public static class SceneManager
		{
			public static AsyncOperation LoadSceneAsync(string sceneName)
			{
				AsyncOperation load = new AsyncOperation { sceneName = sceneName };
				Engine.loads.Add(load);
				return load;
			}
		}
	}
}
