// Stand-in for the engine (UnityEngine): Application, Time, Input, Screen, SystemInfo, Debug,
// Resources and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static SystemLanguage systemLanguage { get; set; }
		public static int targetFrameRate { get; set; }

		/// <summary>A folder of its own for each run; the host or a test may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(Engine.dataPath); return Engine.dataPath; }
			set { Engine.dataPath = value; PlayerPrefs.Unload(); }
		}

		/// <summary>Saves the player prefs and ends the host loop.</summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.HasQuit = true;
		}

		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(Engine.SceneIndex(name)); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index); }
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float fixedDeltaTime { get { return Engine.FrameTime; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)(Engine.frame * (double)Engine.FrameTime); } }
		/// <summary>
		/// Counts simulated frames, not the wall clock, so it always equals time here, unlike
		/// Unity, where it measures real time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static float timeSinceLevelLoad { get { return (float)((Engine.frame - Engine.levelLoadFrame) * (double)Engine.FrameTime); } }
		public static int frameCount { get { return Engine.frame; } }
		/// <summary>
		/// Only stored: no time value here reads it, and it starts at 0, unlike Unity, where it
		/// defaults to 1 and scales deltaTime.
		/// </summary>
		public static float timeScale { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		internal class Frame
		{
			public readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
			public bool mouseDown;
			public bool mouseUp;
			public Vector3? mousePosition;
			public readonly List<Touch> touches = new List<Touch>();
		}

		internal static Frame pending = new Frame();
		static Frame current = new Frame();
		static Vector3 lastMousePosition;

		internal static void Reset()
		{
			pending = new Frame();
			current = new Frame();
			lastMousePosition = Vector3.zero;
			acceleration = Vector3.zero;
			mousePresent = false;
		}

		internal static void NextFrame()
		{
			current = pending;
			pending = new Frame();
			if (current.mousePosition.HasValue) {
				lastMousePosition = current.mousePosition.Value;
			}
		}

		public static bool mousePresent { get; internal set; }
		public static Vector3 acceleration { get; internal set; }
		public static Vector3 mousePosition { get { return lastMousePosition; } }
		public static int touchCount { get { return current.touches.Count; } }

		/// <summary>
		/// Each frame's key set is new, so a key counts only on the frame it was fed for, unlike
		/// Unity, where GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return current.keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return current.keys.Contains(key); }
		/// <summary>
		/// Only button 0 can report; other buttons give false, unlike Unity, which also tracks
		/// buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && current.mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && current.mouseUp; }

		public static Touch GetTouch(int index)
		{
			if (index >= current.touches.Count) {
				throw new UnityException("Index out of bounds.");
			}
			return current.touches[index];
		}
	}

	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static int sleepTimeout { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the ray in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 direction) {}
		public static void DrawRay(Vector3 start, Vector3 direction, Color color) {}
	}

	public static class Resources
	{
		/// <summary>An asset the host built under that path, or a text asset from the Resources folder beside the build.</summary>
		public static Object Load(string path)
		{
			Object asset;
			if (Engine.assets.TryGetValue(path, out asset)) {
				return asset;
			}
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (Directory.Exists(folder)) {
				foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*")) {
					TextAsset text = new TextAsset(File.ReadAllBytes(file));
					text.name = Path.GetFileName(path);
					Engine.assets[path] = text;
					return text;
				}
			}
			return null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			string prefix = path.TrimEnd('/') + "/";
			foreach (KeyValuePair<string, Object> pair in Engine.assets) {
				if ((pair.Key.StartsWith(prefix) || path == "") && pair.Value is T) {
					found.Add((T)pair.Value);
				}
			}
			return found.ToArray();
		}
	}

	/// <summary>Integer preferences, kept in a file under persistentDataPath and written on Save and on quit.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null) {
					values = new Dictionary<string, int>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							string[] parts = line.Split('\t');
							values[parts[0]] = int.Parse(parts[1]);
						}
					}
				}
				return values;
			}
		}

		internal static void Unload() { values = null; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values) {
				lines.Add(pair.Key + "\t" + pair.Value);
			}
			File.WriteAllLines(FilePath, lines);
		}
	}
}
