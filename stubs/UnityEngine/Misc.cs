// Stands in for UnityEngine: Debug, Time, Application, Screen, Input, KeyCode, PlayerPrefs, Resources, TextAsset, ScreenCapture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class Debug
	{
		public static void Log(object message) => Console.WriteLine("Log: " + message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public class UnityException : Exception { public UnityException(string message) : base(message) { } }

	public class Time
	{
		internal static double timeD, unscaledD;
		internal static float delta, unscaledDelta;
		internal static bool inFixed;
		public static float deltaTime => inFixed ? fixedDeltaTime : delta;
		public static float unscaledDeltaTime => unscaledDelta;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup => (float)unscaledD;
		public static int frameCount { get; internal set; }
	}

	public class Application
	{
		static string data;
		public static bool isPlaying { get; set; } = true;
		public static bool isEditor { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Searches upward from the app base, then from the working directory, for src/Game.csproj,
		/// and falls back to the working directory. In the editor, Unity reports the project's
		/// Assets folder instead.
		/// </summary>
		public static string dataPath => data ??= FindSrc();
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		static string FindSrc()
		{
			foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) return Path.Combine(d.FullName, "src").Replace('\\', '/');
			return Directory.GetCurrentDirectory();
		}
	}

	public sealed class Screen
	{
		/// <summary>
		/// These sizes are fixed and settable, while Unity's are read-only and report the real
		/// display.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	public enum KeyCode { Escape = 27, E = 101, F = 102, R = 114, W = 119 }

	public class Input
	{
		internal static Vector3 hostPos, pos;
		internal static bool hostDown, down, wasDown;
		internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		internal static void NewFrame()
		{
			wasDown = down; down = hostDown; pos = hostPos;
			keys = pendingKeys; pendingKeys = new HashSet<KeyCode>();
		}
		public static Vector3 mousePosition => pos;
		/// <summary>
		/// Only button 0 can ever read as pressed, while Unity also reports the other mouse
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && down;
		public static bool GetMouseButtonDown(int button) => button == 0 && down && !wasDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && !down && wasDown;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
	}

	public enum TouchPhase { Began = 0, Ended = 3, Canceled = 4 }
	public struct Touch
	{
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public class PlayerPrefs
	{
		static Dictionary<string, (char type, string value)> prefs;
		static string File_ => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
		static Dictionary<string, (char type, string value)> P
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, (char type, string value)>();
				string f = File_;
				if (!string.IsNullOrEmpty(f) && File.Exists(f))
					foreach (var line in File.ReadAllLines(f))
					{
						var p = line.Split('\t');
						if (p.Length == 3 && p[1].Length == 1) prefs[Unesc(p[0])] = (p[1][0], Unesc(p[2]));
					}
				return prefs;
			}
		}
		static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unesc(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
		/// <summary>
		/// Each change is written at once to the file named by PLAYERPREFS_FILE, or kept only in
		/// memory when that variable is unset. Unity writes its platform store on Save or on quit.
		/// </summary>
		static void Set(string key, char type, string v) { P[key] = (type, v); Save(); }
		static string Get(string key, char type) => P.TryGetValue(key, out var e) && e.type == type ? e.value : null;
		static string Inv(float f) => f.ToString("R", System.Globalization.CultureInfo.InvariantCulture);

		public static void SetInt(string key, int value) => Set(key, 'i', value.ToString());
		public static void SetFloat(string key, float value) => Set(key, 'f', Inv(value));
		public static void SetString(string key, string value) => Set(key, 's', value ?? "");
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Get(key, 'i') is string s ? int.Parse(s) : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0);
		public static float GetFloat(string key, float defaultValue) => Get(key, 'f') is string s ? float.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Get(key, 's') ?? defaultValue;
		public static void DeleteKey(string key) { P.Remove(key); Save(); }
		public static void DeleteAll() { P.Clear(); Save(); }
		public static void Save()
		{
			string f = File_;
			if (string.IsNullOrEmpty(f)) return;
			var sb = new StringBuilder();
			foreach (var kv in P) sb.Append(Esc(kv.Key)).Append('\t').Append(kv.Value.Item1).Append('\t').Append(Esc(kv.Value.Item2)).Append('\n');
			File.WriteAllText(f, sb.ToString());
		}
		public static IEnumerable<string> AllKeys() => new List<string>(P.Keys);
	}

	public class TextAsset : Object
	{
		byte[] data;
		internal TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }
		public string text => Encoding.UTF8.GetString(data);
	}

	public sealed class Resources
	{
		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type t = systemTypeInstance;
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (t.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(t))
			{
				GameObject g = EngineHost.LoadPrefab(path);
				if (g != null) return t.IsAssignableFrom(typeof(GameObject)) ? g : (Object)g.GetComponent(t);
			}
			if (t.IsAssignableFrom(typeof(TextAsset)))
				foreach (var ext in new[] { ".csv", ".txt", ".json", ".bytes" })
				{
					string f = Application.dataPath + "/Resources/" + path + ext;
					if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f), last);
				}
			// Sprite and AudioClip loads always return an empty named object, while Unity returns
			// null for a missing asset.
			if (t == typeof(Sprite)) return new Sprite { name = last };
			if (t == typeof(AudioClip)) return new AudioClip { name = last };
			return null;
		}
	}

	public class ScreenCapture
	{
		static readonly byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		public static void CaptureScreenshot(string filename)
		{
			string full = Path.GetFullPath(filename);
			Directory.CreateDirectory(Path.GetDirectoryName(full));
			// Writes the same fixed bytes whatever is shown, while Unity saves the rendered frame.
			File.WriteAllBytes(full, png);
		}
	}
}
