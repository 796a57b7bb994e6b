// A plain stand-in for Unity's engine (UnityEngine.UI, UnityEngine.Events): the uGUI components the
// game sets; they keep their values and nothing is drawn. A Button's onClick is raised by Press().
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public class UnityEvent
	{
		readonly List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void RemoveAllListeners() { m_Calls.Clear(); }
		public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder;
		public Camera worldCamera;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public Material material;
	}
	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		public Font font;
	}
	public class Image : Graphic
	{
		public Sprite sprite;
	}
	public class Selectable : MonoBehaviour { public bool interactable = true; }
	public struct SpriteState { public Sprite pressedSprite; }
	public class Button : Selectable
	{
		public SpriteState spriteState;
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		// For the host and tests: a tap on the button.
		public void Press() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
	}
}
