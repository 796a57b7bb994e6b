// A plain stand-in for Unity's engine (UnityEngine): renderers, text, sound, animation, cameras, 2D colliders
// and the immediate-mode GUI. They keep their state and compute what the game reads; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material m_Material;
		public Material material { get { return m_Material ?? (m_Material = new Material((Shader)null)); } set { m_Material = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		internal override void OnCloned() { if (m_Material != null) m_Material = new Material(m_Material); }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				var s = Vector3.Scale(sprite.bounds.size, transform.lossyScale);
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
			}
		}
	}
	public class MeshRenderer : Renderer { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class TextMesh : Component
	{
		public string text = "";
		public int fontSize;
		public float characterSize = 1f;
		public Color color = Color.white;
		public Font font;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public FontStyle fontStyle;
		public float lineSpacing = 1f;
		public float offsetZ;
	}

	public class GUIText : Behaviour { public string text = ""; public Color color = Color.white; public int fontSize; public Vector2 pixelOffset; }
	public class GUITexture : Behaviour { public Texture texture; public Color color = Color.white; public Rect pixelInset; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop, mute, playOnAwake;
		public bool isPlaying { get; private set; }
		public float time;
		public void Play() { isPlaying = clip != null; time = 0f; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}
	public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

	public class RuntimeAnimatorController : Object { }

	// Keeps the parameters and the state the game asked for; nothing is animated.
	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		public string currentState { get; private set; }
		public static int StringToHash(string name) { return name.GetHashCode(); }
		public void SetTrigger(string name) { m_Params[StringToHash(name)] = true; }
		public void SetTrigger(int id) { m_Params[id] = true; }
		public void ResetTrigger(string name) { m_Params.Remove(StringToHash(name)); }
		public void SetBool(string name, bool value) { m_Params[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_Params[id] = value; }
		public bool GetBool(string name) { object v; return m_Params.TryGetValue(StringToHash(name), out v) && (bool)v; }
		public void SetInteger(string name, int value) { m_Params[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_Params[id] = value; }
		public int GetInteger(string name) { object v; return m_Params.TryGetValue(StringToHash(name), out v) ? (int)v : 0; }
		public void SetFloat(string name, float value) { m_Params[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_Params[id] = value; }
		public float GetFloat(string name) { object v; return m_Params.TryGetValue(StringToHash(name), out v) ? (float)v : 0f; }
		public void Play(string stateName) { currentState = stateName; }
		public void Play(string stateName, int layer) { currentState = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
		public void Play(int stateNameHash) { currentState = stateNameHash.ToString(); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { currentState = stateNameHash.ToString(); }
		public void CrossFade(string stateName, float duration) { currentState = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(currentState); }
	}
	public struct AnimatorStateInfo
	{
		readonly string m_Name;
		internal AnimatorStateInfo(string name) { m_Name = name; }
		public bool IsName(string name) { return m_Name == name; }
		public float normalizedTime { get { return 1f; } }
		public int fullPathHash { get { return m_Name == null ? 0 : Animator.StringToHash(m_Name); } }
		public int shortNameHash { get { return fullPathHash; } }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public AnimationClip clip;
		public bool Play() { isPlaying = false; return true; }
		public bool Play(string animation) { isPlaying = false; return true; }
		public void Stop() { isPlaying = false; }
		public bool IsPlaying(string name) { return false; }
	}
	public class AnimationClip : Object { public float length; }

	public class ParticleSystem : Component
	{
		public MainModule main { get { return new MainModule(this); } }
		internal MinMaxCurve m_StartSize = new MinMaxCurve(1f);
		public struct MainModule
		{
			readonly ParticleSystem m_System;
			internal MainModule(ParticleSystem system) { m_System = system; }
			public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
		}
		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
		}
		public void Play() { }
		public void Stop() { }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float orthographicSize = 6.4f;
		public bool orthographic = true;
		public float fieldOfView = 60f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Color backgroundColor = Color.black;
		public float depth;
		public CameraClearFlags clearFlags;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;
		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera") ?? allCameras.FirstOrDefault(); }
		}
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

		// Screen pixels to world units for an orthographic camera centred on its position.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize * 2f / Screen.height;
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float unit = orthographicSize * 2f / Screen.height;
			var c = transform.position;
			return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
		public Vector3 WorldToViewportPoint(Vector3 p) { return ScreenToViewportPoint(WorldToScreenPoint(p)); }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal virtual bool Contains(Vector2 p) { return false; }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override bool Contains(Vector2 p)
		{
			var s = transform.lossyScale;
			var c = (Vector2)transform.position + Vector2.Scale(offset, s);
			float hw = Math.Abs(size.x * s.x) / 2, hh = Math.Abs(size.y * s.y) / 2;
			return p.x >= c.x - hw && p.x <= c.x + hw && p.y >= c.y - hh && p.y <= c.y + hh;
		}
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override bool Contains(Vector2 p)
		{
			var s = transform.lossyScale;
			return Vector2.Distance(p, (Vector2)transform.position + offset) <= radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}
	}

	public static class Physics2D
	{
		// The collider at a world point; of several, the nearest to the camera (smallest z).
		public static Collider2D OverlapPoint(Vector2 point)
		{
			return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && c.Contains(point))
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
		}
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) { return OverlapPoint(point); }
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}
	public class GUIStyleState { public Color textColor = Color.black; public Texture2D background; }
	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; }
		// Measures text plainly: each character as wide as half the font size, each line the font size high.
		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 12;
			var lines = (content.text ?? "").Split('\n');
			return new Vector2(lines.Max(l => l.Length) * size / 2f, lines.Length * size);
		}
	}
	public class GUISkin
	{
		readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();
		public GUIStyle box { get { return GetStyle("Box"); } }
		public GUIStyle label { get { return GetStyle("Label"); } }
		public GUIStyle button { get { return GetStyle("Button"); } }
		public GUIStyle GetStyle(string name)
		{
			GUIStyle s;
			if (!m_Styles.TryGetValue(name, out s)) m_Styles[name] = s = new GUIStyle();
			return s;
		}
	}

	// Immediate-mode GUI: a button reports a click when the host pressed the mouse inside its rectangle.
	public static class GUI
	{
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();
		public static int depth;
		static bool Clicked(Rect r)
		{
			if (!Input.GetMouseButtonDown(0)) return false;
			var p = Input.mousePosition;
			return r.Contains(new Vector2(p.x, Screen.height - p.y));
		}
		public static bool Button(Rect position, string text) { return Clicked(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(position); }
		public static bool Button(Rect position, Texture image) { return Clicked(position); }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}
	public class GUILayoutOption { }
	public static class GUILayout
	{
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
	}
}
