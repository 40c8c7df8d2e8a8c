// Stand-in for the engine's built-in components, assets, attributes and platform calls: they hold
// their state only. Nothing is animated, simulated or played; URLs, logs and movies print a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Animator : Behaviour { }
	public class Collider : Component { }

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class AudioClip : Object { }
	public class Sprite : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true once set here, while in Unity it turns false when the clip ends or
		/// is stopped.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }

	public class Header : Attribute
	{
		public Header(string header) { }
	}

	public enum FullScreenMovieControlMode { CancelOnInput }

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => Console.WriteLine("[movie] " + path);
	}

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("[open] " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>Ints and floats by key, kept in PlayerPrefs.txt in the working folder.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values => values ??= File.Exists(FileName)
			? File.ReadAllLines(FileName).Select(line => line.Split('\t')).ToDictionary(p => p[0],
				p => p[1] == "int" ? (object)int.Parse(p[2]) : float.Parse(p[2], CultureInfo.InvariantCulture))
			: new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

		/// <summary>
		/// Each Set here rewrites the whole file at once, while Unity writes PlayerPrefs to disk on
		/// quit or on Save.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save() => File.WriteAllLines(FileName,
			Values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
	}
}
