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
		public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
		/// <summary>
		/// Here sharedMaterial is the same per-renderer material as material, so changing it
		/// affects only this renderer, unlike Unity, where sharedMaterial is the asset that every
		/// renderer using it shares.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		internal override void OnCloned() { if (m_Material != null) m_Material = new Material(m_Material); }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public int fontSize;
		public Color color = Color.white;
		public Font font;
		public TextAnchor anchor;
	}

	public class GUIText : Behaviour { public string text = ""; public Color color = Color.white; public int fontSize; public Vector2 pixelOffset; }
	public class GUITexture : Behaviour { public Texture texture; public Color color = Color.white; public Rect pixelInset; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop, mute;
		public bool isPlaying { get; private set; }
		public float time;
		public void Play() { isPlaying = clip != null; time = 0f; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}


	// Keeps the parameters and the state the game asked for; nothing is animated.
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public string currentState { get; private set; }
		/// <summary>
		/// This hash is string.GetHashCode, so its values need not match Unity's StringToHash.
		/// </summary>
		public static int StringToHash(string name) { return name.GetHashCode(); }
		public void Play(string stateName) { currentState = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(currentState); }
	}
	public struct AnimatorStateInfo
	{
		readonly string m_Name;
		internal AnimatorStateInfo(string name) { m_Name = name; }
		public int fullPathHash { get { return m_Name == null ? 0 : Animator.StringToHash(m_Name); } }
	}

	public class Animation : Behaviour
	{
		public bool Play() { return true; }
	}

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


	public class Camera : Behaviour
	{
		public float orthographicSize = 6.4f;
		public Rect rect = new Rect(0, 0, 1, 1);
		/// <summary>
		/// With no camera tagged MainCamera this falls back to any active camera, unlike Unity,
		/// which gives null.
		/// </summary>
		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera") ?? FindObjectsOfType<Camera>().FirstOrDefault(); }
		}

		// Screen pixels to world units for an orthographic camera centred on its position.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize * 2f / Screen.height;
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}

	public class Collider2D : Behaviour
	{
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
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}
	public class GUIStyleState { public Color textColor = Color.black; }
	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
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
		static bool Clicked(Rect r)
		{
			if (!Input.GetMouseButtonDown(0)) return false;
			var p = Input.mousePosition;
			return r.Contains(new Vector2(p.x, Screen.height - p.y));
		}
		/// <summary>
		/// This reports a click on the frame the mouse is pressed, unlike Unity's GUI.Button, which
		/// returns true when the mouse is released over it.
		/// </summary>
		public static bool Button(Rect position, string text) { return Clicked(position); }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}
	public class GUILayoutOption { }
	public static class GUILayout
	{
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, params GUILayoutOption[] options) { }
	}
}
