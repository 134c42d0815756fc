// Stand-in for UnityEngine's runtime services: Time, Input, Screen, Debug, Application, PlayerPrefs,
// Random, GUI, and the stand-in's settings (Settings).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// The stand-in's settings: environment variables, with defaults that work from the repo root.
	///  UNITY_DATA_PATH        Application.dataPath (Resources/ and StreamingAssets/ below it); default <repo>/001_Assets
	///                         (<repo>: the folder above the working or program folder holding Assembly-CSharp.csproj, else the built one)
	///  UNITY_PERSISTENT_PATH  Application.persistentDataPath (PlayerPrefs file, caches); default <repo>/.persistent
	///  UNITY_HOSTS            host map: "host=127.0.0.1:port,..." rewrites the code's hosts for WWW (https becomes http);
	///                         default: every host the code names -> 127.0.0.1:8700 (stubs/Servers)
	///  UNITY_REACHABILITY     NotReachable | ReachableViaCarrierDataNetwork | ReachableViaLocalAreaNetwork (default)
	///  UNITY_SCREEN           screen size "WIDTHxHEIGHT"; default 1280x720
	///  UNITY_FRAME_STEP       seconds of game time a frame; default 0.02
	public static class Settings
	{
		public static string RepoRoot = FindRepoRoot();
		public static string DataPath = Env("UNITY_DATA_PATH", Path.Combine(RepoRoot, "001_Assets"));
		public static string PersistentDataPath = Env("UNITY_PERSISTENT_PATH", Path.Combine(RepoRoot, ".persistent"));
		public static Dictionary<string, string> Hosts = ParseHosts(Env("UNITY_HOSTS",
			"api.gamesdk.example=127.0.0.1:8700,api-test.gamesdk.example=127.0.0.1:8700,pcdcs.gamesdk.example=127.0.0.1:8700," +
			"assets.example=127.0.0.1:8700,cdn.example=127.0.0.1:8700"));
		public static NetworkReachability Reachability = (NetworkReachability)Enum.Parse(typeof(NetworkReachability), Env("UNITY_REACHABILITY", "ReachableViaLocalAreaNetwork"));
		public static int ScreenWidth = int.Parse(Env("UNITY_SCREEN", "1280x720").Split('x')[0]);
		public static int ScreenHeight = int.Parse(Env("UNITY_SCREEN", "1280x720").Split('x')[1]);
		public static float FrameStep = float.Parse(Env("UNITY_FRAME_STEP", "0.02"), System.Globalization.CultureInfo.InvariantCulture);

		static string Env(string name, string def) { string v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? def : v; }
		static string FindRepoRoot()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj"))) return d.FullName;
			foreach (var a in typeof(Settings).Assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyMetadataAttribute), false).Cast<System.Reflection.AssemblyMetadataAttribute>())
				if (a.Key == "RepoRoot" && File.Exists(Path.Combine(a.Value, "Assembly-CSharp.csproj"))) return Path.GetFullPath(a.Value);
			return Directory.GetCurrentDirectory();
		}
		public static Dictionary<string, string> ParseHosts(string s)
		{
			return s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('='))
				.ToDictionary(p => p[0].Trim(), p => p[1].Trim());
		}
		/// Points a URL of the code at the host map's address.
		public static string MapUrl(string url)
		{
			Uri u;
			if (!Uri.TryCreate(url, UriKind.Absolute, out u) || u.IsFile) return url;
			string to;
			if (!Hosts.TryGetValue(u.Host, out to)) return url;
			return "http://" + to + u.PathAndQuery;
		}
	}

	public static class Time
	{
		static float s_Time, s_Delta, s_Real;
		static int s_Frame;
		public static float timeScale = 1f;
		internal static float frameStep { get { return Settings.FrameStep; } }
		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_Delta; } }
		public static float fixedDeltaTime { get { return frameStep; } set { } }
		public static float unscaledDeltaTime { get { return frameStep; } }
		public static float timeSinceLevelLoad { get { return s_Time; } }
		public static int frameCount { get { return s_Frame; } }
		/// Unscaled: the frame steps run, whatever timeScale is.
		public static float realtimeSinceStartup { get { return s_Real; } }
		internal static void Advance() { s_Frame++; s_Delta = frameStep * timeScale; s_Time += s_Delta; s_Real += frameStep; }
		internal static void Reset() { s_Time = 0f; s_Delta = 0f; s_Real = 0f; s_Frame = 0; timeScale = 1f; }
	}

	/// Input as the host (Player or a test) sets it: keys, mouse buttons and position, axes, buttons.
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>(), s_PendingUp = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static readonly HashSet<string> s_Buttons = new HashSet<string>();
		public static Vector3 mousePosition;

		internal static void Reset()
		{
			s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_PendingDown.Clear(); s_PendingUp.Clear();
			s_Axes.Clear(); s_Buttons.Clear(); mousePosition = Vector3.zero;
		}
		/// Host: the key goes down at the next frame and stays held until Release.
		public static void Press(KeyCode key) { s_PendingDown.Add(key); }
		public static void Release(KeyCode key) { s_PendingUp.Add(key); }
		public static void SetAxis(string axis, float value) { s_Axes[axis] = value; }
		public static void SetButton(string button, bool held) { if (held) s_Buttons.Add(button); else s_Buttons.Remove(button); }
		internal static void BeginFrame()
		{
			foreach (KeyCode k in s_PendingDown) { if (s_Held.Add(k)) s_Down.Add(k); }
			foreach (KeyCode k in s_PendingUp) { if (s_Held.Remove(k)) s_Up.Add(k); }
			s_PendingDown.Clear(); s_PendingUp.Clear();
		}
		internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); }

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }
		static KeyCode KeyFromName(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static float GetAxis(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetButton(string buttonName) { return s_Buttons.Contains(buttonName); }
		public static bool anyKey { get { return s_Held.Count > 0; } }
		public static bool anyKeyDown { get { return s_Down.Count > 0; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public static class Screen
	{
		public static int width { get { return Settings.ScreenWidth; } }
		public static int height { get { return Settings.ScreenHeight; } }
		public static bool fullScreen;
		public static int sleepTimeout;
		public static void SetResolution(int w, int h, bool full) { Settings.ScreenWidth = w; Settings.ScreenHeight = h; fullScreen = full; }
	}

	public static class Debug
	{
		/// Every line logged since the last Engine.Reset, as "[Log] ...", "[Warning] ...", "[Error] ...".
		public static readonly List<string> History = new List<string>();
		/// Whether lines go to the console too (the Player's output).
		public static bool ToConsole = true;
		static void Write(string kind, object message)
		{
			string line = "[" + kind + "] " + (message == null ? "Null" : message.ToString());
			lock (History) History.Add(line);
			if (ToConsole) Console.WriteLine(line);
		}
		public static void Log(object message) { Write("Log", message); }
		public static void Log(object message, Object context) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }
		public static void LogException(Exception e) { Write("Exception", e); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static bool isDebugBuild { get { return true; } }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// URLs that OpenURL was asked to open, in order (the stand-in opens no browser).
		public static readonly List<string> OpenedUrls = new List<string>();
		/// Levels that LoadLevelAdditive was asked to load, in order.
		public static readonly List<string> LoadedLevels = new List<string>();
		public static string dataPath { get { return Settings.DataPath; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(Settings.PersistentDataPath); return Settings.PersistentDataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(Settings.DataPath, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "Temp"); } }
		/// False stands for the editor outside play mode (set by a test).
		public static bool isPlaying = true;
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static NetworkReachability internetReachability { get { return Settings.Reachability; } }
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; }
		public static int targetFrameRate;
		public static bool runInBackground;
		public static string version = "1.0";
		public static void OpenURL(string url) { OpenedUrls.Add(url); Console.WriteLine("[OpenURL] " + url); }
		public static void LoadLevelAdditive(string name) { LoadedLevels.Add(name); Debug.Log("LoadLevelAdditive " + name); }
		public static void LoadLevelAdditive(int index) { LoadLevelAdditive(index.ToString()); }
		public static void Quit() { Debug.Log("Application.Quit"); }
		/// Host: the level it built, by build index and name.
		public static void SetLoadedLevel(int index, string name) { loadedLevel = index; loadedLevelName = name; }
		internal static void Reset() { OpenedUrls.Clear(); LoadedLevels.Clear(); loadedLevel = 0; loadedLevelName = "login"; platform = RuntimePlatform.WindowsPlayer; isPlaying = true; }
	}

	/// PlayerPrefs kept in a file (playerprefs.txt, one key a line) under persistentDataPath.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Prefs;
		static string s_Loaded;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, string> Prefs
		{
			get
			{
				if (s_Prefs == null || s_Loaded != FilePath)
				{
					s_Loaded = FilePath;
					s_Prefs = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int i = line.IndexOf('\t');
							if (i > 0) s_Prefs[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
						}
				}
				return s_Prefs;
			}
		}
		public static void Save() { File.WriteAllLines(FilePath, Prefs.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value))); }
		static void Set(string key, string value) { Prefs[key] = value; Save(); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Prefs.TryGetValue(key, out v) ? v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; int r; return Prefs.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { string v; float r; return Prefs.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : defaultValue; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
	}

	public static class Random
	{
		static System.Random s_Rng = new System.Random();
		public static int seed { set { s_Rng = new System.Random(value); } }
		public static float value { get { return (float)s_Rng.NextDouble(); } }
		public static float Range(float min, float max) { return min + (float)s_Rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
		public static float RandomRange(float min, float max) { return Range(min, max); }
		public static int RandomRange(int min, int max) { return Range(min, max); }
		public static Vector3 insideUnitSphere { get { Vector3 v; do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f); return v; } }
		public static Vector2 insideUnitCircle { get { Vector2 v; do { v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f); return v; } }
		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
	}

	/// Immediate-mode GUI: a button is true when the host's click of this frame lies in its Rect (screen
	/// coordinates, y down) while OnGUI runs. Buttons and labels drawn in the last GUI pass are listed in Drawn.
	public static class GUI
	{
		/// Host: a click at this GUI point, seen by the next frame's OnGUI.
		public static Vector2? PendingClick;
		internal static Vector2? s_Click;
		/// What the last OnGUI pass drew: "Button <text> <rect>" and "Label <text>".
		public static readonly List<string> Drawn = new List<string>();
		internal static void Reset() { PendingClick = null; s_Click = null; Drawn.Clear(); }
		/// Before each frame's OnGUI pass: the list starts empty and the pending click is this pass's.
		internal static void BeginFrame() { Drawn.Clear(); s_Click = PendingClick; PendingClick = null; }
		internal static void Draw(string what) { Drawn.Add(what); }
		public static bool Button(Rect position, string text)
		{
			Draw("Button " + text + " " + position);
			return s_Click.HasValue && position.Contains(s_Click.Value);
		}
		public static bool Button(Rect position, Texture image) { return Button(position, image == null ? "" : image.name); }
		public static void Label(Rect position, string text) { Draw("Label " + text); }
		public static void Box(Rect position, string text) { Draw("Label " + text); }
		public static Color color = Color.white;
	}
	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("Label " + text); }
		public static bool Button(string text, params GUILayoutOption[] options) { GUI.Draw("Button " + text); return false; }
	}
	public class GUILayoutOption { }
}
