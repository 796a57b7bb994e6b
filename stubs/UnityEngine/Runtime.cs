// A plain stand-in for Unity's engine (UnityEngine): time, logging, the application and device, input and
// resources. No asset is in the source: art comes back as a blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }

		internal static void Advance(float seconds)
		{
			realtimeSinceStartup += seconds;
			deltaTime = seconds * s_TimeScale;
			time += deltaTime;
		}
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0f; s_TimeScale = 1f; }
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here; Unity gives true only in the editor or a development build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		// The script's own frames only, without the engine's reflection call that ran it.
		public static void LogException(Exception e)
		{
			var frames = (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains("System.Reflection.") && !l.Contains("(wrapper "));
			Write("Exception: ", e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", frames));
		}
		static void Write(string kind, object message)
		{
			Console.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		}
	}

	public enum SystemLanguage { Japanese }

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static string identifier { get { return "com.example.boxing"; } }
		public static string version { get { return StandIn.PlayerSettings.bundleVersion; } }
		/// <summary>
		/// Fixed to Japanese here; Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		/// <summary>
		/// Always true here; Unity gives false in the editor outside Play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share/boxing-standin");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		// The addresses the game opened, newest last.
		public static readonly List<string> s_OpenedURLs = new List<string>();
		/// <summary>
		/// Records and logs the address and opens nothing, unlike Unity, which hands it to the
		/// system.
		/// </summary>
		public static void OpenURL(string url) { s_OpenedURLs.Add(url); Debug.Log("Application.OpenURL: " + url); }
		/// <summary>
		/// Only logs; Unity closes the player, though not in the editor.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public struct Resolution { public int width, height; }

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		/// <summary>
		/// Fixed here; Unity reports the device's real density.
		/// </summary>
		public static float dpi { get { return 320f; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS (stand-in on " + Environment.OSVersion + ")"; } }
		public static string deviceUniqueIdentifier
		{
			get
			{
				var md5 = System.Security.Cryptography.MD5.Create();
				// A hash of the host's machine and user names, so it stays the same for one
				// account; Unity reads an identifier of the device.
				var hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName));
				return string.Concat(hash.Select(b => b.ToString("x2")));
			}
		}
	}

	public enum TouchPhase { Stationary, Ended }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}
	public enum KeyCode { None, Escape }

	// Mouse, touches and keys, set by the host or a test through StandIn.Frames before a frame.
	public static class Input
	{
		static readonly bool[] s_Mouse = new bool[3], s_MouseDown = new bool[3], s_MouseUp = new bool[3];
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];
		static readonly List<Action> s_Next = new List<Action>();

		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get { return s_Touches; } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static bool GetMouseButton(int button) { return s_Mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return s_MouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return s_MouseUp[button]; }
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }

		// For the host and tests: what the next frame sees.
		public static void PressMouse(Vector3 position, int button = 0)
		{
			s_Next.Add(() => { mousePosition = position; s_Mouse[button] = true; s_MouseDown[button] = true; });
		}
		public static void ReleaseMouse(Vector3 position, int button = 0)
		{
			s_Next.Add(() => { mousePosition = position; s_Mouse[button] = false; s_MouseUp[button] = true; });
		}
		public static void PressKey(KeyCode key) { s_Next.Add(() => { s_Keys.Add(key); s_KeysDown.Add(key); }); }
		public static void SetTouches(params Touch[] touches) { s_Next.Add(() => s_Touches = touches); }

		internal static void BeginFrame()
		{
			Array.Clear(s_MouseDown, 0, 3); Array.Clear(s_MouseUp, 0, 3);
			s_KeysDown.Clear(); s_KeysUp.Clear();
			var next = s_Next.ToArray();
			s_Next.Clear();
			foreach (var a in next) a();
		}
		internal static void Clear()
		{
			s_Next.Clear(); BeginFrame(); Array.Clear(s_Mouse, 0, 3); s_Keys.Clear(); s_Touches = new Touch[0];
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
		public static Texture2D whiteTexture { get; } = new Texture2D(4, 4);
		// Reads the size from a PNG header; the pixels are not kept.
		public bool LoadImage(byte[] data)
		{
			// JPG data gives false here, while Unity's LoadImage also decodes JPG.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}
	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The rect, pivot and pixels per unit are ignored; the sprite only takes the texture's
			// name.
			return new Sprite { name = texture.name };
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
	}
	public class AudioClip : Object { }
	public class Font : Object { public Material material = new Material(); }
	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; m_Colors = new Dictionary<string, Color>(source.m_Colors); }
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public Color GetColor(string name) { Color c; return m_Colors.TryGetValue(name, out c) ? c : Color.white; }
		public void SetTextureOffset(string name, Vector2 offset) { m_Offsets[name] = offset; }
	}

	public static class Resources
	{
		// Prefabs: there are no asset files, so a host or test registers a template built while inactive;
		// it is taken out of the scene (its scripts never run) and Instantiate makes the live copies.
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		public static void AddPrefab(string path, GameObject template) { template.MakeAsset(); s_Prefabs[path] = template; }
		internal static void ClearPrefabs() { s_Prefabs.Clear(); }

		// Art comes back as a blank placeholder named after its path; a registered prefab as itself; anything else is null.
		public static Object Load(string path, Type type)
		{
			GameObject prefab;
			if (s_Prefabs.TryGetValue(path, out prefab) && type.IsInstanceOfType(prefab)) return prefab;
			Object o = null;
			if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(4, 4) { name = path }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(4, 4);
			else if (type == typeof(AudioClip)) o = new AudioClip();
			else if (type == typeof(Font)) o = new Font();
			if (o != null) o.name = Path.GetFileName(path);
			return o;
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var one = Load<T>(path);
			// Gives at most one object, unlike Unity's LoadAll, which loads every asset under the
			// path.
			return one == null ? new T[0] : new[] { one };
		}
		public static Object GetBuiltinResource(Type type, string path) { return Load(path, type); }
	}
}
