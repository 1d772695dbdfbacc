// Stands in for the Unity engine: Application, Screen, Input, PlayerPrefs, LayerMask and the Android Java bridge (no JVM).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		static string s_ResourcesPath;
		/// <summary>The folder Resources.Load reads (host setting): Resources/ beside the running program unless set.</summary>
		public static string ResourcesPath
		{
			get { return s_ResourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { s_ResourcesPath = value; }
		}
		/// <summary>The folder "persistent" in the working folder.</summary>
		public static string persistentDataPath
		{
			// Each read creates the folder if it is missing; Unity instead gives a per-application
			// folder chosen by the platform.
			get { string p = Path.Combine(Directory.GetCurrentDirectory(), "persistent"); Directory.CreateDirectory(p); return p; }
		}
		/// <summary>
		/// The stub only stores this value; in Unity it decides whether the player keeps running
		/// without focus.
		/// </summary>
		public static bool runInBackground { get; set; }
		/// <summary>
		/// This only writes the address to the engine's log; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is a fixed 960 by 640 that any caller may set; in Unity these properties are
		/// read-only and give the real window or screen size.
		/// </summary>
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End, Menu = 319,
	}

	/// <summary>Keys come from the host: Input.PressKey(k) makes GetKeyDown(k) true for the next frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

		public static void PressKey(KeyCode key) { lock (s_Pending) s_Pending.Add(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

		internal static void BeginFrame()
		{
			lock (s_Pending)
			{
				s_Down = new HashSet<KeyCode>(s_Pending);
				s_Pending.Clear();
			}
		}
	}

	/// <summary>Kept in a file: PLAYERPREFS_FILE, else PlayerPrefs.txt in the working folder; written on every change.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static string s_LoadedFrom;

		static string FilePath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return Path.GetFullPath(string.IsNullOrEmpty(p) ? "PlayerPrefs.txt" : p);
			}
		}

		static void Load()
		{
			string path = FilePath;
			if (path == s_LoadedFrom) return;
			s_LoadedFrom = path;
			s_Values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				switch (p[0])
				{
					case "i": if (int.TryParse(v, out int i)) s_Values[key] = i; break;
					case "f": if (float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f)) s_Values[key] = f; break;
					case "s": s_Values[key] = v; break;
				}
			}
		}

		public static void Save()
		{
			Load();
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			string dir = Path.GetDirectoryName(s_LoadedFrom);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(s_LoadedFrom, sb.ToString(), Encoding.UTF8);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, object value) { lock (s_Values) { Load(); s_Values[key] = value; Save(); } }
		static T Get<T>(string key, T defaultValue) { lock (s_Values) { Load(); return s_Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; } }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { lock (s_Values) { Load(); return s_Values.ContainsKey(key); } }
		public static void DeleteKey(string key) { lock (s_Values) { Load(); s_Values.Remove(key); Save(); } }
		public static void DeleteAll() { lock (s_Values) { Load(); s_Values.Clear(); Save(); } }
	}

	public struct LayerMask
	{
		static readonly string[] s_Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Battle", "Talk" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(s_Layers, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < s_Layers.Length ? s_Layers[layer] : ""; }
	}

	/// <summary>
	/// A Java object on Android. There is no Java VM here: every call does nothing and returns the default value, and is
	/// written to the engine's log (standard error) as "AndroidJavaObject.Call: method(arg, arg)"; a Java object asked for
	/// (such as the current activity) is another such inert object.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		/// <summary>The void calls made on Java objects, as "method(arg, arg)" (the device services asked for; nothing answers them).</summary>
		public static readonly List<string> Calls = new List<string>();
		public void Call(string methodName, params object[] args) { lock (Calls) Calls.Add(Logged("Call", methodName, args)); }
		public T Call<T>(string methodName, params object[] args) { Logged("Call", methodName, args); return Default<T>(); }
		public void CallStatic(string methodName, params object[] args) { Logged("CallStatic", methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Logged("CallStatic", methodName, args); return Default<T>(); }
		string Logged(string kind, string methodName, object[] args)
		{
			string call = methodName + "(" + string.Join(", ", args ?? new object[0]) + ")";
			Debug.Log(GetType().Name + "." + kind + ": " + call);
			return call;
		}
		public T Get<T>(string fieldName) { return Default<T>(); }
		public void Set<T>(string fieldName, T value) { }
		public T GetStatic<T>(string fieldName) { return Default<T>(); }
		static T Default<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(null) : default(T); }
		public void SetStatic<T>(string fieldName, T value) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
