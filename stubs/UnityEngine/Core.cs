// A plain stand-in for Unity's engine (UnityEngine): objects, components, the hierarchy and the script
// callbacks, written from what the game's scripts call. Nothing is drawn; the host runs frames through
// UnityEngine.StandIn.Frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextID = 1;
		readonly int m_ID = s_NextID++;
		internal bool m_Destroyed;
		public virtual string name { get; set; }

		/// <summary>
		/// The type shows by its short name here, unlike Unity, which writes the full name, as in
		/// "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_Destroyed); }
		public override int GetHashCode() { return m_ID; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) { StandIn.Frames.Later(t, () => DestroyImmediate(obj)); return; }
			StandIn.Frames.s_PendingDestroy.Add(obj);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			var go = obj as GameObject;
			if (go != null) { go.DestroyTree(); return; }
			var c = obj as Component;
			if (c != null) { c.gameObject.RemoveComponent(c); return; }
			obj.m_Destroyed = true;
		}
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object marks its whole root here, unlike Unity, which keeps only root
			// objects across loads and warns for a child.
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)CloneObject(original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var o = CloneObject(original);
			var t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			// Awake and OnEnable have already run inside CloneTree at the original's position,
			// unlike Unity, where they see the position and rotation passed to Instantiate.
			if (t != null) { t.position = position; t.rotation = rotation; }
			return (T)o;
		}
		public static Object Instantiate(Object original) { return CloneObject(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate<Object>(original, position, rotation); }

		static Object CloneObject(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var go = original as GameObject;
			var comp = original as Component;
			if (go == null && comp == null) return (Object)original.MemberwiseClone();
			var copy = (go ?? comp.gameObject).CloneTree(null);
			if (go != null) return copy;
			int index = comp.gameObject.m_Components.IndexOf(comp);
			return copy.m_Components[index];
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var go in GameObject.s_All.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T) list.Add(go as T);
				foreach (var c in go.m_Components) if (c is T) list.Add(c as T);
			}
			return list.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_All = new List<GameObject>();
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_DontDestroy;
		bool m_ActiveSelf = true;
		public string tag = "Untagged";
		public HideFlags hideFlags;

		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			s_All.Add(this);
			m_Components.Add(new Transform { m_GameObject = this });
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			var before = ActiveBehaviours();
			m_ActiveSelf = value;
			if (value) Wake();
			else foreach (var b in before) b.Disabled();
		}

		List<MonoBehaviour> ActiveBehaviours()
		{
			return GetComponentsInChildren<MonoBehaviour>(false).Where(b => b.isActiveAndEnabled).ToList();
		}

		// Runs Awake and OnEnable for every behaviour that is now active in the hierarchy.
		internal void Wake()
		{
			if (!activeInHierarchy) return;
			foreach (var c in m_Components.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b != null && !b.m_Destroyed) b.Activated();
			}
			foreach (var child in transform.m_Children.ToArray()) child.gameObject.Wake();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			var b = c as MonoBehaviour;
			if (b != null && activeInHierarchy) b.Activated();
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			var b = c as MonoBehaviour;
			if (b != null) b.Destroyed();
			c.m_Destroyed = true;
			m_Components.Remove(c);
		}

		public T GetComponent<T>() { return m_Components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return m_Components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return m_Components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.m_Components.OfType<T>());
			foreach (var child in go.transform.m_Children) Collect(child.gameObject, includeInactive, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		/// <summary>
		/// A message no behaviour answers is dropped silently here, unlike Unity, whose default
		/// SendMessage logs an error for a missing receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var b in m_Components.OfType<MonoBehaviour>().ToArray()) b.Call(methodName, value);
		}

		// Finds an active object by name, or by a path of names from a root ("Btn/BtnStart").
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			var parts = name.TrimStart('/').Split('/');
			foreach (var go in s_All.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				var t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if (match && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}

		internal void DestroyTree()
		{
			if (m_Destroyed) return;
			foreach (var child in transform.m_Children.ToArray()) child.gameObject.DestroyTree();
			foreach (var c in m_Components.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b != null) b.Destroyed();
				c.m_Destroyed = true;
			}
			m_Destroyed = true;
			transform.SetParent(null);
			s_All.Remove(this);
		}

		// Resources.AddPrefab: the template leaves the scene and its copies start active.
		internal void MakeAsset()
		{
			foreach (var t in GetComponentsInChildren<Transform>(true)) s_All.Remove(t.gameObject);
			m_ActiveSelf = true;
		}

		internal GameObject CloneTree(Transform parent)
		{
			// Every copy keeps the original's name, unlike Unity, which adds "(Clone)" to the name
			// of the root copy; GameObject.Find therefore finds copies under the template's name.
			var copy = new GameObject(name);
			copy.m_ActiveSelf = false;
			copy.tag = tag;
			copy.transform.CopyFrom(transform);
			copy.transform.SetParent(parent, false);
			foreach (var c in m_Components.Skip(1))
			{
				var cc = (Component)c.CloneInto(copy);
				copy.m_Components.Add(cc);
			}
			foreach (var child in transform.m_Children.ToArray()) child.gameObject.CloneTree(copy.transform);
			copy.m_ActiveSelf = m_ActiveSelf;
			if (parent == null) copy.Wake();
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }

		// Copies the fields of this component into a new one on another object; references to objects
		// inside the copied hierarchy are kept as they are (a plain copy).
		internal virtual Component CloneInto(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.m_GameObject = owner;
			copy.m_Destroyed = false;
			copy.OnCloned();
			return copy;
		}
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				var b = this as MonoBehaviour;
				if (b == null || !gameObject.activeInHierarchy) return;
				if (value) b.Activated(); else b.Disabled();
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_OnEnableCalled;
		internal List<Coroutine> m_Coroutines = new List<Coroutine>();

		internal override void OnCloned() { m_Awoken = m_Started = m_OnEnableCalled = false; m_Coroutines = new List<Coroutine>(); }

		internal void Activated()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				StandIn.Frames.s_Behaviours.Add(this);
				Call("Awake", null);
			}
			if (enabled && gameObject.activeInHierarchy && !m_OnEnableCalled) { m_OnEnableCalled = true; Call("OnEnable", null); }
		}
		// A behaviour disabled keeps its coroutines; one whose object is deactivated loses them.
		internal void Disabled()
		{
			if (!gameObject.activeInHierarchy || m_Destroyed) StopAllCoroutines();
			if (m_OnEnableCalled) { m_OnEnableCalled = false; Call("OnDisable", null); }
		}
		internal void Destroyed()
		{
			if (m_Destroyed) return;
			StopAllCoroutines();
			Disabled();
			if (m_Awoken) Call("OnDestroy", null);
			m_Destroyed = true;
			StandIn.Frames.s_Behaviours.Remove(this);
		}

		// Calls a script callback by name, as the engine does; an exception is logged and the frame goes on.
		internal object Call(string method, object arg)
		{
			var m = StandIn.Frames.FindMethod(GetType(), method);
			if (m == null) return null;
			try
			{
				var p = m.GetParameters();
				var result = m.Invoke(this, p.Length == 0 ? null : new[] { arg });
				var routine = result as IEnumerator;
				if (routine != null) StartCoroutine(routine);
				return result;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return null;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine(this, routine);
			m_Coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopAllCoroutines()
		{
			foreach (var c in m_Coroutines) c.m_Done = true;
			m_Coroutines.Clear();
		}
	}

	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1 }

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal Action m_Complete;
		public bool isDone { get; internal set; }
		/// <summary>
		/// While loading with activation allowed this gives 0 rather than Unity's rising value.
		/// </summary>
		public float progress { get { return isDone ? 1f : (allowSceneActivation ? 0f : 0.9f); } }
		public bool allowSceneActivation { get; set; } = true;
	}

	// A running coroutine: a stack of nested IEnumerators, advanced once a frame by the frame driver.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
		internal bool m_Done;
		object m_Wait;
		float m_WaitUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Add(routine);
		}

		bool Waiting()
		{
			if (m_Wait is WaitForSeconds) return Time.time < m_WaitUntil;
			var op = m_Wait as AsyncOperation;
			if (op != null) return !op.isDone;
			var co = m_Wait as Coroutine;
			if (co != null) return !co.m_Done;
			return false;
		}

		internal void Step()
		{
			if (m_Done) return;
			if (m_Owner.m_Destroyed) { m_Done = true; return; }
			if (Waiting()) return;
			m_Wait = null;
			while (m_Stack.Count > 0)
			{
				var top = m_Stack[m_Stack.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); m_Done = true; return; }
				if (m_Done) return;
				if (!more) { m_Stack.RemoveAt(m_Stack.Count - 1); continue; }
				var cur = top.Current;
				var nested = cur as IEnumerator;
				if (nested != null) { m_Stack.Add(nested); continue; }
				var wait = cur as WaitForSeconds;
				if (wait != null) m_WaitUntil = Time.time + wait.m_Seconds;
				m_Wait = cur;
				return;
			}
			m_Done = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type;
		public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
	}
	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.StandIn
{
	// The stand-in's frame driver: the player host and the tests call Step() to run one frame.
	public static class Frames
	{
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<Timer> s_Timers = new List<Timer>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		internal static Action s_AfterFrame;

		sealed class Timer { public float at; public Action action; }

		// The host builds a scene by name; it returns false for a name it doesn't know.
		public static Func<string, bool> SceneBuilder;
		public static float FrameSeconds = 1f / 60f;

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return s_Methods[key] = m;
		}

		internal static void Later(float seconds, Action action)
		{
			s_Timers.Add(new Timer { at = Time.time + seconds, action = action });
		}

		// Runs one frame: Start, Update, coroutines, LateUpdate, OnGUI, then the destroys and scene loads
		// that the frame asked for.
		public static void Step()
		{
			Time.Advance(FrameSeconds);
			Input.BeginFrame();
			SendMouseEvents();
			foreach (var b in Live()) if (!b.m_Started) { b.m_Started = true; b.Call("Start", null); }
			foreach (var t in s_Timers.Where(t => t.at <= Time.time).ToList())
			{
				s_Timers.Remove(t);
				try { t.action(); } catch (Exception e) { Debug.LogException(e); }
			}
			foreach (var b in Live()) if (b.m_Started) b.Call("Update", null);
			foreach (var b in s_Behaviours.ToArray())
			{
				if (b.m_Destroyed || !b.gameObject.activeInHierarchy) continue;
				foreach (var c in b.m_Coroutines.ToArray()) c.Step();
				b.m_Coroutines.RemoveAll(c => c.m_Done);
			}
			foreach (var b in Live()) if (b.m_Started) b.Call("LateUpdate", null);
			foreach (var b in Live()) if (b.m_Started) b.Call("OnGUI", null);
			foreach (var o in s_PendingDestroy.ToArray()) Object.DestroyImmediate(o);
			s_PendingDestroy.Clear();
			var after = s_AfterFrame;
			s_AfterFrame = null;
			if (after != null) after();
		}

		static GameObject s_MouseOver, s_MouseDownOn;

		// As the engine does: OnMouseEnter/Exit/Down/Up to the object whose 2D collider is under the mouse,
		// seen through the main camera; OnMouseUp goes to the object that had the press.
		static void SendMouseEvents()
		{
			var cam = Camera.main;
			var hit = cam == null ? null : Physics2D.OverlapPoint(cam.ScreenToWorldPoint(Input.mousePosition));
			var over = hit == null ? null : hit.gameObject;
			if (over != s_MouseOver)
			{
				if (s_MouseOver) s_MouseOver.SendMessage("OnMouseExit");
				if (over) over.SendMessage("OnMouseEnter");
				s_MouseOver = over;
			}
			if (Input.GetMouseButtonDown(0) && over) { s_MouseDownOn = over; over.SendMessage("OnMouseDown"); }
			if (Input.GetMouseButtonUp(0) && s_MouseDownOn)
			{
				var pressed = s_MouseDownOn;
				s_MouseDownOn = null;
				pressed.SendMessage("OnMouseUp");
				if (pressed == over) pressed.SendMessage("OnMouseUpAsButton");
			}
		}

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

		static IEnumerable<MonoBehaviour> Live() { return s_Behaviours.ToArray().Where(b => b.isActiveAndEnabled); }

		// Destroys every object of the scene (all but the DontDestroyOnLoad ones).
		public static void ClearScene()
		{
			foreach (var go in GameObject.s_All.ToArray())
				if (go.transform.parent == null && !go.m_DontDestroy) go.DestroyTree();
		}

		// Destroys every object, those kept across scenes too, and resets the clock: a fresh start for a test.
		public static void Reset()
		{
			foreach (var go in GameObject.s_All.ToArray()) if (go.transform.parent == null) go.DestroyTree();
			s_Timers.Clear();
			s_PendingDestroy.Clear();
			s_AfterFrame = null;
			Time.Reset();
			Input.Clear();
			Resources.ClearPrefabs();
		}
	}
}
