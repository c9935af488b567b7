// Stand-in of the Unity engine: Time (fixed 1/60 s a frame), Input (queue filled by the start), Debug,
// Application, Screen, PlayerPrefs (kept in a file), Resources (blank placeholder prefabs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public const float FrameStep = 1f / 60f;
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledDeltaTime { get { return FrameStep; } }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Counts fixed 1/60 s steps rather than wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		/// <summary>
		/// Assigning is ignored in this stub; in Unity the value can be set and is not multiplied
		/// by timeScale.
		/// </summary>
		public static float fixedDeltaTime { get { return FrameStep * timeScale; } set { } }
		public static float fixedTime { get { return time; } }
		public static int frameCount { get { return Engine.FrameCount; } }
		internal static void Advance()
		{
			deltaTime = FrameStep * timeScale;
			time += deltaTime;
			unscaledTime += FrameStep;
		}
		internal static void Reset() { timeScale = 1f; deltaTime = 0; time = 0; unscaledTime = 0; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Console.WriteLine("[engine] exception logged: " + e); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
		public static void Break() { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Japanese = 22, English = 10, Unknown = 42 }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Application
	{
		/// <summary>
		/// Fixed to Android, and below to not being the editor, whatever the host; Unity reports
		/// the real platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
		public static int targetFrameRate = 60;
		public static string dataPath { get { return Directory.GetCurrentDirectory(); } }
		public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
		public static string version { get { return "1.0"; } }
		public static bool isPlaying { get { return true; } }
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void Quit() { PlayerPrefs.Save(); Engine.QuitRequested = true; Debug.Log("[engine] Application.Quit"); }	// Unity と同じく終了時に PlayerPrefs を書く
		public static void OpenURL(string url) { Console.WriteLine("[engine] OpenURL " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size in this stub; Unity gives the real screen size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}


	public static class PlayerPrefs
	{
		/// <summary>保存先 (作業フォルダ)</summary>
		public static string FilePath = "PlayerPrefs.txt";
		static Dictionary<string, string> sData;

		static Dictionary<string, string> Data
		{
			get
			{
				if (sData != null) return sData;
				sData = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) sData[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return sData;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
		/// <summary>ファイルを読み直す (再起動の代わり)</summary>
		public static void Reload() { sData = null; }

		public static void SetInt(string key, int value) { Data[key] = "i" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Data[key] = "f" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Data[key] = "s" + value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return Data.TryGetValue(key, out v) && v[0] == 'i' ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			return Data.TryGetValue(key, out v) && v[0] == 'f' ? float.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Data.TryGetValue(key, out v) && v[0] == 's' ? v.Substring(1) : defaultValue;
		}
		public static void DeleteAll() { Data.Clear(); }
		public static void Save()
		{
			File.WriteAllLines(FilePath, Data.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			string key = (prefab ? "prefab:" : type.FullName + ":") + path;
			Object asset;
			if (!sAssets.TryGetValue(key, out asset))
			{
				// Any path gives a blank placeholder here, never null as Unity gives for a missing
				// resource.
				if (prefab) asset = Placeholders.Create(path);
				else { asset = (Object)Activator.CreateInstance(type, true); asset.name = path.Substring(path.LastIndexOf('/') + 1); }
				sAssets[key] = asset;
			}
			if (typeof(Component).IsAssignableFrom(type)) return ((GameObject)asset).GetComponent(type);
			return asset;
		}
		/// <summary>
		/// Always empty in this stub; Unity returns every asset of that type under the path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static void UnloadUnusedAssets() { }
		internal static void Reset() { sAssets.Clear(); }
	}
}
